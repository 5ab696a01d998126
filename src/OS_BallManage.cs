/*
 * Drives the player ball as a state machine. The CurrentBallState setter applies each state's
 * physics and effects. OnTriggerEnter decides on each contact whether the ball bounces, smashes
 * through or dies, and FixedUpdate shapes its fall speed. Passes and smashes feed consecutive,
 * energy and throughCount, whose setters broadcast through EventManage to the UI and camera. A
 * full energy bar starts the invincible phase, and a coroutine drains it back to Normalcy. init
 * must run before any state is set, because the setters and reset use the cached rb and child
 * objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OS_BallManage : MonoBehaviour {
	private Rigidbody rb;
	private Animation anim;
	private ParticleSystem baofaParticle;
	private GameObject superParticle;
	private Transform ballParent;
	private GameObject broken;
	private GameObject shatter;
	private GameObject thump;
	private OS_Ball ball;
	private Dictionary<int, OS_Ball> ballDic;
	
	/// <summary>
	/// Setting energy reports its fraction of energyMax to listeners. At energyMax or more it
	/// switches the ball to InvincibleState.
	/// </summary>
	private int _energy;
	private int energy {
        get { return _energy; }
        set {
            _energy = value;
            // energyMax is a float, so this is real division: 10 of 20 reports 0.5 rather than 0.
            float target = _energy / energyMax;
            BaseManage<EventManage>.Manage.InvokeEvent(EventKey.PlayEnergyChange, target);
            if (_energy >= energyMax) {
                CurrentBallState = BallState.InvincibleState;
            }
        }
    }

	private float energyMax = 20;
	private float consumeTime = 2;

	private BallState _currentBallState;
    /// <summary>
    /// Each assignment applies its state's side effects at once. Die and Promoted finish later, in
    /// fireworksDelayedEvent.
    /// </summary>
    private BallState CurrentBallState {
        get { return _currentBallState; }
        set {
            _currentBallState = value;
            switch (value) {
                case BallState.Normalcy:
                    rb.isKinematic = false;
                    BaseManage<EventManage>.Manage.InvokeEvent(EventKey.PlayStateChange, false);
                    break;

                case BallState.InvincibleState:
                    StartCoroutine(consumeEnergy());
                    break;

                case BallState.Die:
                    rb.isKinematic = true;
                    broken.SetActive(true);
                    ballParent.gameObject.SetActive(false);
                    SoundManager.Manage.playEffectById((int)SoundClip.Die);

                    StartCoroutine(fireworksDelayedEvent(0));
                    break;

                case BallState.Promoted:
                    rb.velocity = Vector3.zero;
                    IsRapidDrop = false;
                    rb.isKinematic = true;
                    transform.position = new Vector3(transform.position.x, transform.position.y+0.2f, transform.position.z);
                    showSpeedLine(false);

                    StartCoroutine(fireworksDelayedEvent(1));
                    break;

                case BallState.FreeFall:
                    // Free fall clears any stored energy before the ball drops.
                    energy = 0;
                    rb.isKinematic = false;
                    StartCoroutine(onFreeFall());
                    break;
            }
        }
    }

    /// <summary>
    /// Counts gaps or platforms passed since the last bounce. At 3 or more the next terrace is
    /// smashed instead of bounced on, and FixedUpdate holds the fall speed at -12.
    /// </summary>
    private int consecutive;
    /// <summary>
    /// Set on a bounce and cleared only when the ball leaves that same terrace, so the
    /// still-overlapping trigger cannot bounce it twice.
    /// </summary>
    private bool isJumping;
    private OS_Terrace colliderTerrace;

    private OS_Building currentBuilding;

    private int _throughCount;
    /// <summary>
    /// With a threshold of 1, every increment raises ChangeBackground with -1 and resets the count
    /// to 0.
    /// </summary>
    private int throughCount {
        get { return _throughCount; }
        set {
            _throughCount = value;
            if (_throughCount >= 1) {
                BaseManage<EventManage>.Manage.InvokeEvent(EventKey.ChangeBackground, -1);
                _throughCount = 0;
            }
        }
    }

	/// <summary>
	/// Caches the child objects by name, subscribes to skin changes and shows the current skin.
	/// Gravity is set world-wide to -12 here.
	/// </summary>
	public void init() {
        rb = transform.GetComponent<Rigidbody>();
        anim = transform.GetComponent<Animation>();
        baofaParticle = transform.Find("baofa").GetComponent<ParticleSystem>();
        superParticle = transform.Find("hudun").gameObject;
        ballParent = transform.Find("balls");
        broken = transform.Find("broken").gameObject;
        shatter = transform.Find("shatter").gameObject;
        thump = transform.Find("thump").gameObject;

		BaseManage<EventManage>.Manage.AddEventListener(EventKey.PlayChangeSkin, setBallSkin);
        setBallSkin(OS_User.Manage._useSkin);

        Physics.gravity = new Vector3(0, -12, 0);
        throughCount = 0;
	}

	/// <summary>
	/// First waits while time is paused or scaled, stepping the burst particle by unscaled time so
	/// it still animates. It then counts down consumeTime in scaled time and reports the remaining
	/// fraction (after 1 of 2 seconds, 0.5). Finally it clears energy and returns to Normalcy.
	/// </summary>
	private IEnumerator consumeEnergy() {
        BaseManage<EventManage>.Manage.InvokeEvent(EventKey.PlayStateChange, true);
        baofaParticle.gameObject.SetActive(true);
        while (Time.timeScale != 1) {
            baofaParticle.Simulate(Time.unscaledDeltaTime, true, false);
            yield return new WaitForEndOfFrame();
        }
        baofaParticle.gameObject.SetActive(false);
        thump.SetActive(true);
        SoundManager.Manage.playEffectById((int)SoundClip.Skill);
        float timer = consumeTime;
        while (timer > 0) {
            timer -= Time.deltaTime;
            float specificValue = timer / consumeTime;
            BaseManage<EventManage>.Manage.InvokeEvent(EventKey.PlayEnergyChange, specificValue);
            yield return new WaitForEndOfFrame();
        }
        energy = 0;
        CurrentBallState = BallState.Normalcy;
        thump.SetActive(false);
    }

    private bool _isRapidDrop;
    /// <summary>
    /// Acts only when the value changes. The shield and tail follow it only in Normalcy,
    /// InvincibleState or Promoted, while the speed lines always follow it.
    /// </summary>
    private bool IsRapidDrop {
        set {
            if (_isRapidDrop != value) {
                _isRapidDrop = value;
                if (CurrentBallState.Equals(BallState.Normalcy) || CurrentBallState.Equals(BallState.InvincibleState) || CurrentBallState.Equals(BallState.Promoted)) {
                    superParticle.SetActive(_isRapidDrop);
                    ball.tailSetActive(_isRapidDrop);
                }
                showSpeedLine(_isRapidDrop);
            }
        }
    }

    private void showSpeedLine(bool isShow) {
        BaseManage<EventManage>.Manage.InvokeEvent(EventKey.PlayRapidDrop, isShow);
    }

    public void doFreeFall() {
        CurrentBallState = BallState.FreeFall;
    }

    /// <summary>
    /// Marks rapid drop at once and announces the end of free fall one second later. The ball's
    /// first trigger contact also ends free fall by switching to Normalcy.
    /// </summary>
    private IEnumerator onFreeFall() {
        IsRapidDrop = true;
        yield return new WaitForSeconds(1);
        BaseManage<EventManage>.Manage.InvokeEvent(EventKey.PlayFreeFallEnd, null);
    }

    public void onHall() {
        rb.transform.position = new Vector3(rb.transform.position.x, 0, rb.transform.position.z);
        rb.isKinematic = false;
    }

    /// <summary>
    /// Clears the streak and bounce bookkeeping. Assigning Normalcy re-enables physics and tells
    /// listeners the invincible look is off.
    /// </summary>
    public void reset() {
        consecutive = 0;
        isJumping = false;
        colliderTerrace = null;
        CurrentBallState = BallState.Normalcy;
    }

    void OnTriggerEnter(Collider collider) {

        // A free-falling ball counts as normal from its first contact, so the rules below apply to
        // it.
        if (CurrentBallState.Equals(BallState.FreeFall)) CurrentBallState = BallState.Normalcy;

        if (CurrentBallState.Equals(BallState.Normalcy) || CurrentBallState.Equals(BallState.InvincibleState)) {

            if (isJumping) return;

            // The building is recorded on every contact; doDie later reports it with PlayDie.
            currentBuilding = collider.GetComponentInParent<OS_Building>();
            if (collider.CompareTag("Terrace")) {
                if (currentBuilding == null) return;
                if (currentBuilding.EndLevel) {
                    CurrentBallState = BallState.Promoted;
                } else if (CurrentBallState.Equals(BallState.Normalcy)) {
                    showSpeedLine(false);
                    OS_Terrace terrace = collider.transform.GetComponentInParent<OS_Terrace>();
                    // A streak of three or more smashes the terrace, but the ball still bounces.
                    if (consecutive >= 3) {
                        SoundManager.Manage.playEffectById((int)SoundClip.Thump);
                        currentBuilding.onThroughCheckPoint(consecutive, true);
                        onColliderTerrace(terrace);
                        showShatter();
                    } else {
                        // Without a streak, an obstacle segment kills the ball and any other
                        // segment bounces it.
                        if (terrace.changeTerraceType.Equals(TerraceType.Obstacle)) {
                            CurrentBallState = BallState.Die;
                        } else if (currentBuilding != null) {
                            onColliderTerrace(terrace);
                        }
                    }
                } else {
                    // While invincible, every terrace is smashed and counts as a pass, so the
                    // streak keeps growing.
                    SoundManager.Manage.playEffectById((int)SoundClip.Thump);
                    throughCount++;
                    consecutive++;
                    currentBuilding.onThroughCheckPoint(consecutive, true);
                    showShatter();
                }
            } else if (collider.CompareTag("PassCollider")) {
                showSpeedLine(true);
                if (CurrentBallState.Equals(BallState.Normalcy)) {
                    SoundManager.Manage.playEffectById((int)SoundClip.BreakUp);
                } else {
                    SoundManager.Manage.playEffectById((int)SoundClip.Thump);
                    showShatter();
                }
                throughCount++;
                consecutive++;
                currentBuilding.onThroughCheckPoint(consecutive, false);
                if (OS_ArenaManage.Manage.CurrentArenaType.Equals(ArenaType.EndlessMode) && CurrentBallState.Equals(BallState.Normalcy)) {
                    energy++;
                }
            }
        }
    }

    /// <summary>
    /// Bounce: remembers the terrace for OnTriggerExit, sets an upward speed of 6.5, plays the
    /// animation and ends the streak.
    /// </summary>
    private void onColliderTerrace(OS_Terrace terrace) {
        isJumping = true;
        colliderTerrace = terrace;
        showImpactEffect(transform.position);

        rb.velocity = transform.up * 6.5f;
        anim.Play();
        consecutive = 0;
        SoundManager.Manage.playEffectById((int)SoundClip.Hit);
    }

    void OnTriggerExit(Collider collider) {
        if (CurrentBallState.Equals(BallState.Normalcy) || CurrentBallState.Equals(BallState.InvincibleState)) {
            if (collider.CompareTag("Terrace")) {
                OS_Terrace terrace = collider.GetComponentInParent<OS_Terrace>();
                // Only leaving the terrace that caused the bounce re-arms contacts.
                if (terrace.Equals(colliderTerrace)) {
                    isJumping = false;
                }
            }
        }
    }

    /// <summary>
    /// Runs one second after Die. It stops the game, swaps the broken pieces back for the ball
    /// model and passes on the building where the ball died.
    /// </summary>
    private void doDie() {
        SingleClass<OS_GameManage>.Interface.doGameStop();
        broken.SetActive(false);
        ballParent.gameObject.SetActive(true);
        BaseManage<EventManage>.Manage.InvokeEvent(EventKey.PlayDie, currentBuilding);
    }

	private void showImpactEffect(Vector3 vec) {
        ball.playBottomAnim();
        BaseManage<OS_ImpactEffectManage>.Manage.playEffect(1, vec);
    }

	/// <summary>
	/// Sets vertical speed on each physics step. Invincible forces -15 and a streak of three forces
	/// -12. Otherwise falling is capped at 8 units per second: -10 becomes -8, while an upward 6.5
	/// is kept. Rapid drop shows at -12 or faster, so only the first two cases trigger it.
	/// </summary>
	void FixedUpdate() {
        if (CurrentBallState.Equals(BallState.Normalcy) || CurrentBallState.Equals(BallState.InvincibleState)) {
            Vector3 v3 = rb.velocity;
            if (CurrentBallState.Equals(BallState.InvincibleState)) v3.y = -15;
            else if (consecutive >= 3) v3.y = -12;
            else v3.y = Mathf.Max(-8, v3.y);
            rb.velocity = v3;
            IsRapidDrop = v3.y <= -12;
        }
    }

	/// <summary>
	/// Hides every loaded skin. On first use of an id it loads, parents and caches that prefab,
	/// then shows the skin with its tail off.
	/// </summary>
	private void setBallSkin(object obj) {
        int id = (int)obj;
        if (ballDic == null) ballDic = new Dictionary<int, OS_Ball>();
        foreach (KeyValuePair<int, OS_Ball> item in ballDic) {
            item.Value.gameObject.SetActive(false);
        }
        if (!ballDic.ContainsKey(id)) {
            GameObject go = Resources.Load<GameObject>(string.Format("Ball/Modle/OS_Ball_{0:D}", id));
            go = Instantiate(go);
            go.transform.SetParent(ballParent, false);
            ballDic.Add(id, go.GetComponent<OS_Ball>());
        }
        ball = ballDic[id];
        ball.tailSetActive(false);
        ball.gameObject.SetActive(true);
    }

    /// <summary>
    /// Skips while the shatter effect is already showing, so overlapping smashes do not stack
    /// coroutines.
    /// </summary>
    private void showShatter() {
        if (!shatter.activeSelf) {
            StartCoroutine(showAndDelayedClose(shatter, 2));
        }
    }

    private IEnumerator showAndDelayedClose(GameObject go, float time) {
        go.SetActive(true);
        yield return new WaitForSeconds(time);
        go.SetActive(false);
    }

    /// <summary>
    /// Type 1 shows fireworks for 1.5 seconds, then raises GameArenaBePromoted. Any other type
    /// waits one second and calls doDie.
    /// </summary>
    private IEnumerator fireworksDelayedEvent(int type) {
        if (type == 1) {
            BaseManage<EventManage>.Manage.InvokeEvent(EventKey.Fireworks, true);
            yield return new WaitForSeconds(1.5f);
            BaseManage<EventManage>.Manage.InvokeEvent(EventKey.Fireworks, false);
            BaseManage<EventManage>.Manage.InvokeEvent(EventKey.GameArenaBePromoted, null);
        } else {
            yield return new WaitForSeconds(1);
            doDie();
        }
    }
}
