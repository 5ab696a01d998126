/*
 * Main hall screen. It shows the stage and endless best scores and a plaint marker on the skin
 * button. Its buttons either enter a mode or open the store, settings or daily bonus windows. The
 * mode buttons play "HallAnimation", set the arena type and raise GameEnterArena, then hide the
 * hall. The window buttons go through gotoUI, which raises the mask, registers returnCallBack as
 * the previous layer and plays the animation before opening the target; returnCallBack undoes this
 * when the user comes back.
 */
using UnityEngine;
using UnityEngine.UI;

public class OS_HallUI : GameWindow {
    private Animation _anim;

    private GameObject _mask;

    private Text[] _scoreTextAry;

    private GameObject _plaintObj;

    #region 属性相关

    /// <summary>
    /// These properties look up their object on first use and reuse the cached reference, so init
    /// works even before Start has run.
    /// </summary>
    private Animation anim {
        get {
            if (_anim == null) {
                _anim = transform.GetComponent<Animation>();
            }
            return _anim;
        }
    }

    private GameObject mask {
        get {
            if (_mask == null) {
                _mask = transform.Find("Mask").gameObject;
            }
            return _mask;
        }
    }

    private Text[] scoreTextAry {
        get {
            if (_scoreTextAry == null) {
                _scoreTextAry = new Text[2];
                _scoreTextAry[0] = transform.Find("MaxScore/StageScore/score").GetComponent<Text>();
                _scoreTextAry[1] = transform.Find("MaxScore/EndlessScore/score").GetComponent<Text>();
            }
            return _scoreTextAry;
        }
    }

    private GameObject plaintObj {
        get {
            if (_plaintObj == null) {
                _plaintObj = transform.Find("btns/0/Skin/OS_plaintObj").gameObject;
            }
            return _plaintObj;
        }
    }
    #endregion

    /// <summary>
    /// Start runs only once the object is active, so the buttons are wired when the hall is first
    /// shown after init activates it.
    /// </summary>
    private void Start() {
        Button stageMode = transform.Find("Stage").GetComponent<Button>();
        stageMode.onClick.AddListener(btnCallBack_StageMode);

        Button endlessMode = transform.Find("Endless").GetComponent<Button>();
        endlessMode.onClick.AddListener(btnCallBack_EndlessMode);

        Button skinBtn = transform.Find("btns/0/Skin").GetComponent<Button>();
        skinBtn.onClick.AddListener(btnCallBack_Skin);

        Button signBtn = transform.Find("btns/1/sign").GetComponent<Button>();
        signBtn.onClick.AddListener(btnCallBack_Sign);

        Button seting = transform.Find("Seting/Seting").GetComponent<Button>();
        seting.onClick.AddListener(btnCallBack_Seting);

        Button facebook = transform.Find("btns/3/Facebook").GetComponent<Button>();
        facebook.onClick.AddListener(btnCallBack_Facebook);

        Button rank = transform.Find("Rank").GetComponent<Button>();
        rank.onClick.AddListener(btnCallBack_Rank);
    }

    /// <summary>
    /// Called whenever the hall is shown, so the scores and plaint marker are read fresh each time.
    /// </summary>
    public void init() {
        scoreTextAry[0].text = OS_User.Manage.StageMaxScore + string.Empty;
        scoreTextAry[1].text = OS_User.Manage.EndlessScore + string.Empty;
        plaintObj.SetActive(WindowManage.Manage.isShowPlaint);
        gameObject.SetActive(true);
    }

    #region 按钮事件相关
    /** 闯关模式 */
    public void btnCallBack_StageMode() {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        // The arena type is set before GameEnterArena is raised, so listeners see the new mode.
        // The hall is hidden only after the animation ends.
        playFinishAnimation(anim, "HallAnimation", () => {
            OS_ArenaManage.Manage.setArenaType(ArenaType.StageMode);
            BaseManage<EventManage>.Manage.InvokeEvent(EventKey.GameEnterArena, false);
            gameObject.SetActive(false);
        }, -2.5f);
    }

    /** 无尽模式 */
    public void btnCallBack_EndlessMode() {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        playFinishAnimation(anim, "HallAnimation", () => {
            OS_ArenaManage.Manage.setArenaType(ArenaType.EndlessMode);
            BaseManage<EventManage>.Manage.InvokeEvent(EventKey.GameEnterArena, false);
            gameObject.SetActive(false);
        }, -2.5f);
    }

    /** 换皮肤 */
    public void btnCallBack_Skin() {
        GA_Ctrl.click_Skin();
        gotoUI(() => {
            WindowManage.Manage.createWindow<OS_StoreUI>(WindowID.OS_StoreUI, (OS_StoreUI storeUI) => {
                storeUI.show();
            });
        });
    }

    /** 设置 */
    public void btnCallBack_Seting() {
        GA_Ctrl.click_Set();
        gotoUI(() => {
            WindowManage.Manage.createWindow<OS_SetingUI>(WindowID.OS_SetingUI, (ws) => {
                ws.showSeting();
            });
        });
    }

    /** 签到 */
    public void btnCallBack_Sign() {
        // Opens the daily bonus window with its back button visible. Unlike the other window
        // buttons, no analytics call is made here.
        gotoUI(() => {
            WindowManage.Manage.createWindow<OS_DailyBonusUI>(WindowID.OS_DailyBonusUI, (OS_DailyBonusUI dailyBonusUI) => {
                dailyBonusUI.show(true);
            });
        });
    }

    public void btnCallBack_Facebook() {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
    }

    public void btnCallBack_Rank() {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
    }

    #region 其它
    /** 返回执行的操作 */
    public void returnCallBack() {
        // Undoes gotoUI: lowers the mask and replays the entry animation. The plaint marker is
        // refreshed because the visited window may have changed it.
        mask.SetActive(false);
        gameObject.SetActive(true);
        plaintObj.SetActive(WindowManage.Manage.isShowPlaint);
        anim.Play("HallAnimation");
    }

    /** 关闭到指定,界面 */
    private void gotoUI(System.Action actionCallBack) {
        // The button sound for all three window buttons is played here. The hall is not hidden, so
        // the mask is what blocks its buttons while another window is open.
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        mask.SetActive(true);

        WindowManage.Manage.addPreviousLayer(returnCallBack);

        playFinishAnimation(anim, "HallAnimation", () => {
            actionCallBack();
        }, -1f);
    }
    #endregion
    #endregion
}
