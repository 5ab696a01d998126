/*
 * Shows a gem reward and passes the amount to OS_GemManage.Instance.onGemChange as soon as the
 * window opens. It can offer one more claim through a reward video. show remembers the amount and
 * shows the OneMore button only if a reward video is already loaded. OneMore hides the window, and
 * when the ad reports success the same amount goes to onGemChange again. Close blocks input with
 * the mask while the closing animation plays, then returns to the previous window layer.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class OS_OnlineGift : GameWindow
{
    private Animation anim;
    private Text award;
    private GameObject mask;
    private Transform guangTm;
    private GameObject oneMore;

    private int awardNum;

    public OS_OnlineGift() { }

    //初始化
    public override void init()
    {
        anim = transform.GetComponent<Animation>();
        award = transform.Find("Award/Text").GetComponent<Text>();
        mask = transform.Find("Mask").gameObject;
        guangTm = transform.Find("guang");
        oneMore = transform.Find("OneMore").gameObject;

        Button btnClose = transform.Find("Close").GetComponent<Button>();
        btnClose.onClick.AddListener(btnCallBack_Close);

        Button btnOneMore = oneMore.GetComponent<Button>();
        btnOneMore.onClick.AddListener(btnCallBack_OneMore);
    }

    public void show(int awardNum)
    {
        OS_GemManage.Instance.onGemChange(awardNum, Vector2.zero);
        mask.SetActive(false);
        this.awardNum = awardNum;
        award.text = "x" + awardNum;
        this.gameObject.SetActive(true);

        oneMore.SetActive(OS_GameManage.Interface.IsRewardVideoAdLoaded);
    }

    public void btnCallBack_OneMore()
    {
        GA_Ctrl.click_Gift(true);
        AdMgr.Instance.ShowRewardVideoAd(onResult_OneMore);
        this.gameObject.SetActive(false);
    }

    private void onResult_OneMore(string result)
    {
        // The ad result arrives as a string, and only the exact text "True" counts as a watched
        // video.
        if (result.Equals("True"))
        {
            OS_GemManage.Instance.onGemChange(awardNum, Vector2.zero);
        }
    }

    public void btnCallBack_Close()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        mask.SetActive(true);
        playFinishAnimation(anim, "OnlineGift", delegate ()
        {
            WindowManage.Manage.onReturnToThePreviousLayer();
            this.gameObject.SetActive(false);
        });
    }

    private void Update()
    {
        // Turns guang by a unit Euler vector every frame, so its spin speed follows the frame
        // rate.
        guangTm.Rotate(-guangTm.forward);
    }
}
