/*
 * Follows the ball down the tower, shakes and shows a particle effect when rapid drop begins,
 * toggles fireworks, and fades the background and fog colour. It reacts to the PlayRapidDrop,
 * ChangeBackground and Fireworks events. Awake finds the ball by path and sets the first colour at
 * once.
 */
using System.Collections;
using UnityEngine;

public class OS_CameraManage : MonoBehaviour {
    private Transform target;
    private Camera _camera;

    private GameObject accelerationParticle;
    private GameObject fireworks;

    private Vector3 initPos;
    private Vector3 initVec;

    /// <summary>
    /// OffsetY is the furthest the camera may sit above the ball; OffsetY_target is the value it
    /// eases toward.
    /// </summary>
    private float OffsetY = 2;
    private float OffsetY_target;

    private bool isFollow = true;

    private string[] BackgroundColorArr = {"ABCACCFF", "8FB6BAFF", "77A3A7FF", "608E92FF", "1291ABFF", "4D7D81FF",
    "037E5AFF", "396A6FFF", "315A65FF", "4E6363FF", "223154FF", "191747FF", "42233FFF", "69083AFF", "1C0E38FF",
    "1B0627FF", "1E0309FF", "1D031EFF", "03171EFF", "1E0303FF", "010115FF"};

    private void Awake() {
        initPos = transform.position;
        initVec = transform.localEulerAngles;
        target = GameObject.Find("GameWorld/All/Ball").transform;
        _camera = transform.GetComponent<Camera>();
        accelerationParticle = transform.Find("AccelerationParticle").gameObject;
        fireworks = transform.Find("Fireworks").gameObject;

        BaseManage<EventManage>.Manage.AddEventListener(EventKey.PlayRapidDrop, onPlayRapidDrop);
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.ChangeBackground, changeBackgroundColor);
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.Fireworks, playFireworks);

        changeBackgroundColor(0, false);
    }

    /// <summary>
    /// Full screen adds 1 to the requested offset. Without doAct the offset jumps; with it,
    /// LateUpdate eases toward it.
    /// </summary>
    public void setOffsetY(float oy, bool doAct=false) {
        if (BaseManage<FullScreenAdaptation>.Manage.isFullScreen) oy++;
        OffsetY_target = oy;
        if (!doAct) OffsetY = OffsetY_target;
    }

    public void onHall() {
        transform.position = initPos;
    }

    private void onPlayRapidDrop(object obj) {
        bool isRapidDrop = (bool)obj;
        if (accelerationParticle.activeSelf != isRapidDrop) {
            if (isRapidDrop) {
                accelerationParticle.SetActive(true);
                StartCoroutine(shake(0.1f));
            } else {
                accelerationParticle.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Each frame tilts x and y randomly within 0.6 degrees of the start rotation and zeroes z.
    /// After 0.1 seconds of scaled time it restores the start rotation.
    /// </summary>
    private IEnumerator shake(float _shakeTime) {
        while (_shakeTime > 0) {
            float x = initVec.x + (-1 + 2 * Random.value) * 0.6f;
            float y = initVec.y + (-1 + 2 * Random.value) * 0.6f;
            transform.localEulerAngles = new Vector3(x, y, 0);

            yield return new WaitForEndOfFrame();
            _shakeTime -= Time.deltaTime;
        }
        transform.localEulerAngles = initVec;
    }

    /// <summary>
    /// Easing only climbs, in steps of 0.02 per frame, so going from 2 to 3 takes 50 frames; a
    /// lower target is reached on the first step. The camera moves only when it is more than
    /// OffsetY above the ball, so it follows downward and never back up.
    /// </summary>
    private void LateUpdate() {
        if (isFollow) {
            if (OffsetY != OffsetY_target) {
                OffsetY += 0.02f;
                if (OffsetY >= OffsetY_target) OffsetY = OffsetY_target;
            }
            float dif_y = transform.position.y - target.position.y;
            if (dif_y > OffsetY) {
                transform.position = new Vector3(transform.position.x, target.position.y + OffsetY, transform.position.z);
            }
        }
    }

    public void doStretch() {
        StartCoroutine(stretch());
    }

    /// <summary>
    /// Slides x to 5 over one second, pauses half a second, then slides to 3.6 over half a second.
    /// It keeps y so following continues.
    /// </summary>
    private IEnumerator stretch() {
        float dur = 0;
        float time = 1;
        Vector3 startPos = transform.position;
        Vector3 endPos = new Vector3(5, transform.position.y, transform.position.z);
        Vector3 pos = Vector3.zero;
        while (dur <= time) {
            dur += Time.deltaTime;
            pos = Vector3.Lerp(startPos, endPos, dur / time);
            transform.position = new Vector3(pos.x, transform.position.y, transform.position.z);
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(0.5f);

        dur = 0;
        time = 0.5f;
        startPos = transform.position;
        endPos = new Vector3(3.6f, transform.position.y, transform.position.z);
        while (dur <= time) {
            dur += Time.deltaTime;
            pos = Vector3.Lerp(startPos, endPos, dur / time);
            transform.position = new Vector3(pos.x, transform.position.y, transform.position.z);
            yield return new WaitForEndOfFrame();
        }
    }

    private void playFireworks(object obj) {
        fireworks.SetActive((bool)obj);
    }

    private int currentIndex;
    private void changeBackgroundColor(object obj) {
        changeBackgroundColor((int)obj, true);
    }

    /// <summary>
    /// A request made during a fade is dropped, not queued. Past the last colour the index wraps to
    /// 14, so later advances cycle through the final seven colours.
    /// </summary>
    private void changeBackgroundColor(int index, bool doAction) {
        if (isChanging) return;
        if (index < 0) { // 如果为负数直接找下一张
            currentIndex++;
            if (currentIndex >= BackgroundColorArr.Length) currentIndex = 14;
        } else {
            currentIndex = index;
        }
        Color c = Utils.GetColorByString(BackgroundColorArr[currentIndex]);
        if (doAction) StartCoroutine(doBackgroundColor(c));
        else setBackgroundColor(c);
    }

    private bool isChanging;
    /// <summary>
    /// Lerps from the current colour each frame by the growing time, so most of the change happens
    /// early. It lands exactly on the target once time reaches 1.
    /// </summary>
    private IEnumerator doBackgroundColor(Color bgc) {
        isChanging = true;
        float time = 0;
        while (isChanging) {
            time += Time.deltaTime;
            Color lerpedColor = Color.Lerp(_camera.backgroundColor, bgc, time);
            setBackgroundColor(lerpedColor);
            if (time >= 1) isChanging = false;
            else yield return new WaitForEndOfFrame();
        }
    }

    private void setBackgroundColor(string hex) {
        Color c = Utils.GetColorByString(hex);
        _camera.backgroundColor = c;
        RenderSettings.fogColor = c;
    }
    /// <summary>
    /// Fog is kept equal to the background colour.
    /// </summary>
    private void setBackgroundColor(Color bgc) {
        _camera.backgroundColor = bgc;
        RenderSettings.fogColor = bgc;
    }
}
