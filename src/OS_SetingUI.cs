/*
 * Runs a settings window with a sound switch and a control value that steps by one between 1 and
 * 10. It also has account-switch and quit buttons, plus a button that opens the language window.
 * init looks up the widgets, shows the saved sound state and OS_User.Manage.Operate, and wires the
 * buttons. The account switch is wired and shown only when NativeConnect reports SDKChangeAccount.
 * The edited control value is written back only when Back is pressed, and only if it changed;
 * closing then plays the finish animation behind the mask before returning to the previous window
 * layer.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class OS_SetingUI : GameWindow
{
    private GameObject bgmOn;
    private GameObject bgmOff;
    private Animation anim;
    private GameObject mask;

    private Text operate;
    private GameObject recoverObj;

    private RectTransform titleRtm;

    private TipsPanel tipsPanel;

    private int _operateValue;
    /// <summary>
    /// Every assignment is clamped to 1–10 and shown on the label; pressing add at 10 gives 11,
    /// which is stored as 10.
    /// </summary>
    private int operateValue
    {
        get { return _operateValue; }
        set
        {
            _operateValue = value;
            _operateValue = Mathf.Clamp(_operateValue, 1, 10);// 取值范围控制
            operate.text = _operateValue + string.Empty;
        }
    }

    public OS_SetingUI() { }
    static System.Action<OS_LanguageUI> dc;
    //初始化
    public override void init()
    {
        bgmOn = transform.Find("Sound/On").gameObject;
        bgmOff = transform.Find("Sound/Off").gameObject;
        anim = transform.GetComponent<Animation>();
        mask = transform.Find("Mask").gameObject;

        operate = transform.Find("Operate/Btn/Text").GetComponent<Text>();
        recoverObj = transform.Find("Recover").gameObject;
        titleRtm = transform.Find("Title").GetComponent<RectTransform>();

        // A saved state of 1 shows the Off button, and any other value shows the On button.
        bgmOn.SetActive(SoundManager.Manage.SavePlayState != 1);
        bgmOff.SetActive(SoundManager.Manage.SavePlayState == 1);

        operateValue = OS_User.Manage.Operate;

        // TipsPanel is attached to the Tips object here at runtime.
        tipsPanel = transform.Find("Tips").gameObject.AddComponent<TipsPanel>();

        if (NativeConnect.Connect.SDKChangeAccount)
        {
            Button btnSwitch = transform.Find("Account/Switch").GetComponent<Button>();
            btnSwitch.onClick.AddListener(btnCallBack_switch);
            btnSwitch.gameObject.SetActive(true);
        }
        Button btnQuit = transform.Find("Account/Quit").GetComponent<Button>();
        btnQuit.onClick.AddListener(btnCallBack_quit);
        btnQuit.gameObject.SetActive(true);


        GameObject Language = transform.Find("Language").gameObject;
        // The language row starts hidden, even though its button is wired below.
        Language.SetActive(false);

        if (FullScreenAdaptation.Manage.isFullScreen)
        {
            onFullScreenAdaptation();
        }

        Button btnBack = transform.Find("BackBtn").GetComponent<Button>();
        btnBack.onClick.AddListener(btnCallBack_Back);

        Button btnSoundOn = bgmOn.GetComponent<Button>();
        // Pressing On saves state 1 and pressing Off saves state 0; btnCallBack_SetSoundState then
        // swaps which button is visible.
        btnSoundOn.onClick.AddListener(() => { btnCallBack_SetSoundState(1); });
        Button btnSoundOff = bgmOff.GetComponent<Button>();
        btnSoundOff.onClick.AddListener(() => { btnCallBack_SetSoundState(0); });

        Button btnAdd = transform.Find("Operate/Btn/add").GetComponent<Button>();
        btnAdd.onClick.AddListener(() => { btnCallBack_Operate(1); });
        Button btnMinus = transform.Find("Operate/Btn/minus").GetComponent<Button>();
        btnMinus.onClick.AddListener(() => { btnCallBack_Operate(-1); });

        Button btnLanguage = transform.Find("Language/Button").GetComponent<Button>();
        btnLanguage.onClick.AddListener(btnCallBack_language);

        Button btnRecover = transform.Find("Recover").GetComponent<Button>();
        btnRecover.onClick.AddListener(btnCallBack_recover);
    }

    private void onFullScreenAdaptation()
    {
        var anchoredPosition = titleRtm.anchoredPosition;
        anchoredPosition.y -= 15;
        titleRtm.anchoredPosition = anchoredPosition;
    }

    public void showSeting()
    {
        mask.SetActive(false);
        this.gameObject.SetActive(true);
        anim.Play("seting");
    }

    public void btnCallBack_SetSoundState(int state)
    {
        // State 1 hides On and shows Off, matching how init reads the saved state.
        bgmOn.SetActive(state == 0);
        bgmOff.SetActive(state == 1);
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        SoundManager.Manage.SavePlayState = state;
    }

    public void btnCallBack_Operate(int value)
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        operateValue += value;
    }

    public void btnCallBack_Back()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        // Skips the write when the value is unchanged.
        if (operateValue != OS_User.Manage.Operate)
        {
            OS_User.Manage.Operate = operateValue;
        }
        mask.SetActive(true);
        playFinishAnimation(anim, "seting", delegate ()
        {
            WindowManage.Manage.onReturnToThePreviousLayer();
            this.gameObject.SetActive(false);
        });
    }
    public void btnCallBack_recover()
    {
    }

    public void btnCallBack_language()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        // The language window is created through WindowManage, and show is called on it in the
        // creation callback.
        WindowManage.Manage.createWindow<OS_LanguageUI>(WindowID.OS_LanguageUI, (language) =>
        {
            language.show();
        });
    }

    private void btnCallBack_switch()
    {
        NativeConnect.Connect.callChangeAccount(string.Empty);
    }

    private void btnCallBack_quit()
    {
        NativeConnect.Connect.callExit(string.Empty, OS_GameManage.Interface.onQuitGame);
    }
    private static void onResulit_ads(bool resulit)
    {
        if (resulit) { OS_GameManage.Interface.isNoAds = true; }
    }

    /// <summary> 提示面板 </summary>
    class TipsPanel : MonoBehaviour
    {
        private Localize tips;
        private GameObject btns;

        public TipsPanel() { }

        /// <summary>
        /// The widgets and listeners are looked up on the first call only; a null tips marks that
        /// first call.
        /// </summary>
        public void show(bool state)
        {
            if (tips == null) // 初始化参数
            {
                tips = transform.Find("Explain/Text").GetComponent<Localize>();
                btns = transform.Find("Btns").gameObject;

                Button btnBuy = btns.transform.GetChild(0).GetComponent<Button>();
                btnBuy.onClick.AddListener(btnCallBack_Buy);
                Button btnCancel = btns.transform.GetChild(1).GetComponent<Button>();
                btnCancel.onClick.AddListener(btnCallBack_Cancel);

                // The panel's own Button covers its background and closes the panel when tapped.
                Button btn = transform.GetComponent<Button>();  // 遮罩按钮
                btn.onClick.AddListener(()=> { gameObject.SetActive(false); });
            }

            string term = string.Empty;
            if (state)
            {
                // With state true, the text depends on isNoAds, which is then set to true, so
                // later calls with true show Tips_3.
                term = OS_GameManage.Interface.isNoAds ? "Tips_3" : "Tips_5";
                OS_GameManage.Interface.isNoAds = true;
            }
            else
            {
                term = "Tips_1";
            }
            tips.SetTerm(term, null);
            // The buy and cancel buttons show only with the Tips_1 message.
            btns.SetActive(!state);

            this.gameObject.SetActive(true);
        }

        /// <summary>
        /// 选择购买
        /// </summary>
        private void btnCallBack_Buy()
        {
            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// 取消购买
        /// </summary>
        private void btnCallBack_Cancel()
        {
            this.gameObject.SetActive(false);
        }
    }

}
