/*
 * Runs a prize wheel with eight gem slices. init clones one template slice into eight rotated
 * items. showTurntable rerolls the gem amounts, and doTurn picks the target slice. FixedUpdate
 * then rotates the content until that slice sits at zero degrees. When the spin ends, the
 * isTurnEnd setter highlights the slice and shows the buttons. The reward button triples the
 * amount after a rewarded video, and the next button leaves at once; both paths end in
 * closeTurntable, which pays the gems through OS_GemManage.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

public class OS_Turntable : GameWindow
{
    Transform content;
    GameObject btnAry;
    GameObject rewardObj;

    TurntableItem[] itemAry;

    float nowAngle;         //当前角度
    float targetAngle;      //目标角度

    /// <summary>
    /// Degrees turned per FixedUpdate step, not per second; it ramps from 0 toward 8 and drops back
    /// to 0.5 once nowAngle passes slow.
    /// </summary>
    float speed; //转动的速度
    float slow;  //开始变慢的角度

    /// <summary>
    /// Index into itemAry of the slice the spin lands on; the highlight, the tripling and
    /// closeTurntable all read it.
    /// </summary>
    int awardIndex;         //当前奖励
    Action<bool> actionCallBack;

    bool _isTurnEnd;
    bool isTurnEnd
    {
        get { return _isTurnEnd; }
        // Every set refreshes the UI. True highlights the awarded slice and shows the button row,
        // while false hides the row. The reward button's visibility is re-read from the ad load
        // state on each set.
        set
        {
            _isTurnEnd = value;
            if (_isTurnEnd)
            {
                itemAry[awardIndex].showPitchOn();
            }
            btnAry.SetActive(_isTurnEnd);
            rewardObj.SetActive(SingleClass<OS_GameManage>.Interface.IsRewardVideoAdLoaded);
        }
    }

    float startTurnTime;
    /// <summary>
    /// Handed to actionCallBack on close; it is true only when the player left through the next
    /// button, because showTurntable clears it before each spin.
    /// </summary>
    bool isPlayInterAd;


    public override void init()
    {

        content = transform.Find("Centre/Content");
        GameObject itemTemplate = content.GetChild(0).gameObject;

        btnAry = transform.Find("Btns").gameObject;

        rewardObj = btnAry.transform.GetChild(0).gameObject;
        Button rewardBtn = rewardObj.GetComponent<Button>();
        rewardBtn.onClick.AddListener(btnCallBack_Reward);

        Button next = btnAry.transform.GetChild(1).GetComponent<Button>();
        next.onClick.AddListener(btnCallBack_Next);

        // Slice i is turned to 45*i on z, so slice 3 sits at 135; TurntableItem records that angle
        // for doTurn.
        itemAry = new TurntableItem[8];
        for (int i = 0; i < itemAry.Length; i++)
        {
            GameObject itemObj = null;
            if (i == 0)
            {
                itemObj = itemTemplate;
            }
            else
            {
                itemObj = GameObject.Instantiate(itemTemplate);
                itemObj.transform.SetParent(content, false);
            }
            Vector3 euler = itemObj.transform.localEulerAngles;
            euler.z = 45 * i;
            itemObj.transform.localEulerAngles = euler;

            Color defaultColor;
            // (i + 1) % 2 == 0 selects odd indices, so slices 1, 3, 5 and 7 get the fixed accent
            // colour and the even ones get white.
            if ((i + 1) % 2 == 0)
            {
                defaultColor = new Color(1f, 0.44705882352941176470588235294118f, 0f);
            }
            else
            {
                defaultColor = Color.white;
            }

            itemAry[i] = new TurntableItem(itemObj, defaultColor);
        }

    }

    void btnCallBack_Reward()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);

        AdMgr.Instance.ShowRewardVideoAd(onResult_Reward);
        GA_Ctrl.Turn_VideoWatchClick();
        btnAry.SetActive(false);
    }

    void onResult_Reward(string result)
    {
        // Only the exact string True counts as watched; any other result closes with the untripled
        // amount.
        if (result.Equals("True"))
        {
            GA_Ctrl.RewardCount("TurnVideoWatch");
            itemAry[awardIndex].changeGemNum();
            StartCoroutine(doChangeScale());
        }
        else
        {
            closeTurntable();
        }
    }

    void btnCallBack_Next()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        btnAry.SetActive(false);
        isPlayInterAd = true;
        closeTurntable();
    }

    System.Collections.IEnumerator doChangeScale()
    {
        Transform tm = itemAry[awardIndex].numTm;
        // Grows the awarded number from scale 0 to 1.5 at 5 per second, eases it back to 1 at 2
        // per second, and snaps it to 1 before closing.
        float scale = 0;
        while (scale < 1.5f)
        {
            scale += Time.deltaTime * 5;
            tm.localScale = Vector3.one * scale;
            yield return new WaitForEndOfFrame();
        }

        while (scale > 1)
        {
            scale -= Time.deltaTime * 2;
            tm.localScale = Vector3.one * scale;
            yield return new WaitForEndOfFrame();
        }
        tm.localScale = Vector3.one;
        closeTurntable();
    }

    void closeTurntable()
    {
        OS_GemManage.Instance.onGemChange(itemAry[awardIndex].gemNum, new UnityEngine.Vector2(0,250));
        // The callback and deactivation run inside the action given to addPlayEndEvent, not here,
        // so the window stays up until OS_GemManage fires that event.
        OS_GemManage.Instance.addPlayEndEvent(()=> {
            AdMgr.Instance.ShowBannerAd();
            if (actionCallBack != null)
            {
                actionCallBack(isPlayInterAd);
            }
            gameObject.SetActive(false);
        });
        
    }

    public void showTurntable(Action<bool> actionCallBack)
    {

        for (int i = 0; i < itemAry.Length; i++)
        {
            itemAry[i].show();
        }

        nowAngle = 0;
        content.localEulerAngles = new Vector3(0, 0, nowAngle);

        isTurnEnd = false;
        this.actionCallBack = actionCallBack;
        doTurn();
        OS_GemManage.Instance.setGemActive(true);

        GA_Ctrl.Turn_VideoLoaded(SingleClass<OS_GameManage>.Interface.IsRewardVideoAdLoaded);
        isPlayInterAd = false;
        gameObject.SetActive(true);
    }

    void doTurn()
    {
        awardIndex = UnityEngine.Random.Range(0, itemAry.Length);
        nowAngle = content.localEulerAngles.z;

        speed = 0;

        int turnCount = 2;
        // The target is two full backward turns minus the slice angle. For example, slice 3 gives
        // -720 - 135 = -855 and slow = -495, so the last full turn is the slowing phase.
        targetAngle = turnCount * -360;
        targetAngle -= itemAry[awardIndex].localEulerAnglesZ;
        slow = targetAngle + 360;

        startTurnTime = Time.realtimeSinceStartup + 0.5f;
    }

    float angle;

    void FixedUpdate()
    {
        // targetAngle is negative after doTurn and reset to 0 on arrival, so this check both
        // starts and stops the spin; realtimeSinceStartup delays the start by half a second.
        if (targetAngle < 0 && Time.realtimeSinceStartup > startTurnTime)
        {
            nowAngle -= speed;

            // Both adjustments can run in one step. Past slow, the speed gains 0.1 and loses 0.2,
            // a net drop of 0.1 per step, until the 0.5 floor holds it there.
            if (speed < 8)
            {
                speed += 0.1f;
                speed = Mathf.Min(speed, 8);
            }

            if (nowAngle <= slow)
            {
                speed -= 0.2f;
                speed = Mathf.Max(speed, 0.5f);
            }

            if (nowAngle <= targetAngle)
            {
                nowAngle = targetAngle;
                targetAngle = 0;

                isTurnEnd = true;
            }
            content.localEulerAngles = new Vector3(0, 0, nowAngle);

            // Counts the degrees travelled and plays the tick sound once per 45, about once per
            // slice.
            angle += speed;
            if (angle > 45)
            {
                angle = 0;

                SoundManager.Manage.playEffectById((int)SoundClip.Turn);
            }
        }


    }

    class TurntableItem
    {
        GameObject pitchOn;
        Transform _numTm;
        Text gemText;


        int _gemNum;
        float _localEulerAnglesZ;
        Color defaultColor;


        public TurntableItem(GameObject go, Color color)
        {
            gemText = go.transform.Find("Text").GetComponent<Text>();
            pitchOn = go.transform.Find("PitchOn").gameObject;
            _localEulerAnglesZ = go.transform.localEulerAngles.z;
            defaultColor = color;
        }
        public Transform numTm
        {
            get
            {
                if (_numTm == null)
                {
                    _numTm = gemText.transform;
                }
                return _numTm;
            }
        }
        public int gemNum { get { return _gemNum; } }
        public float localEulerAnglesZ { get { return _localEulerAnglesZ; } }

        public void show()
        {
            // Integer Random.Range excludes its upper bound, so amounts run from 10 to 75, or 30
            // to 225 once tripled.
            _gemNum = UnityEngine.Random.Range(10, 76);
            gemText.text = _gemNum + "";
            gemText.color = defaultColor;
            numTm.localScale = Vector3.one;
            pitchOn.SetActive(false);
        }

        public void showPitchOn()
        {
            gemText.color = Color.yellow;
            pitchOn.SetActive(true);
        }

        public void changeGemNum()
        {
            _gemNum *= 3;
            gemText.text = _gemNum + "";
        }
    }
}
