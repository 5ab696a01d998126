/*
 * Asks the player yes or no and then runs the callback given to showPraise. Yes forwards to
 * AdMgr.Instance.btnYes. No adds one to OS_User.Manage._refusedToNumber. Both buttons end in hide.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class OS_PraiseUI : GameWindow
{
    private System.Action actionCallBack;
    public OS_PraiseUI() { }

    //初始化
    public override void init()
    {
        Button btnNo = transform.Find("Bg/NoBtn").GetComponent<Button>();
        btnNo.onClick.AddListener(btnCallBack_No);
        Button btnOk = transform.Find("Bg/YesBtn").GetComponent<Button>();
        btnOk.onClick.AddListener(btnCallBack_Ok);
    }

    public void showPraise(System.Action actionCallBack)
    {
        this.actionCallBack = actionCallBack;
        this.gameObject.SetActive(true);
    }

    private void btnCallBack_Ok()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        AdMgr.Instance.btnYes();
        hide();
    }

    private void btnCallBack_No()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        OS_User.Manage._refusedToNumber += 1;
        hide();
    }

    private void hide()
    {
        // The callback is optional, and it runs before the window is deactivated.
        if (actionCallBack != null)
        {
            actionCallBack.Invoke();
        }
        this.gameObject.SetActive(false);
    }
}
