/*
 * Displays a gem reward and passes it to OS_GemManage.Instance.onGemChange only when OK is
 * pressed, at the effect position (85, -150). Close blocks input with the mask. After the closing
 * animation it may return to the previous window layer, then hides the window and runs the
 * optional callback.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class OS_ShowGiftUI : GameWindow
{
    private Animation anim;
    private Text award;
    private GameObject mask;
    private Transform guangTm;

    private bool isReturnToThePrevious;
    private System.Action actionCallBack;

    private int awardGem;

    public OS_ShowGiftUI() { }

    //初始化
    public override void init()
    {
        anim = transform.GetComponent<Animation>();
        award = transform.Find("Award/Text").GetComponent<Text>();
        mask = transform.Find("Mask").gameObject;
        guangTm = transform.Find("guang");

        Button btnClose = transform.Find("OK").GetComponent<Button>();
        btnClose.onClick.AddListener(btnCallBack_Close);
    }

    public void show(int awardNum, bool isReturnToThePrevious = false, System.Action actionCallBack = null)
    {
        mask.SetActive(false);
        award.text = "x" + awardNum;
        this.awardGem = awardNum;
        // Defaults to false, so by default closing leaves the window layer unchanged.
        this.isReturnToThePrevious = isReturnToThePrevious;
        this.actionCallBack = actionCallBack;
        this.gameObject.SetActive(true);
    }

    public void btnCallBack_Close()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        mask.SetActive(true);
        OS_GemManage.Instance.onGemChange(awardGem, new Vector2(85, -150));
        playFinishAnimation(anim, "OnlineGift", delegate ()
        {
            if (isReturnToThePrevious)
            {
                WindowManage.Manage.onReturnToThePreviousLayer();
            }
            
            this.gameObject.SetActive(false);

            // The callback runs after the window has been deactivated.
            if (actionCallBack != null) { actionCallBack.Invoke(); }
        });
    }

    private void Update()
    {
        // Same per-frame spin of guang as in the online gift window, tied to the frame rate.
        guangTm.Rotate(-guangTm.forward);
    }
}
