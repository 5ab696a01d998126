/*
 * Shows a finished task's gem reward, with an offer to double it through a rewarded video. Update
 * fills the progress bar and spins the light, and after a doubling it makes the amount grow and
 * shrink before the window closes. The reward is paid through the same close path whether or not
 * the amount was doubled.
 */
using UnityEngine;
using UnityEngine.UI;

public class OS_TaskAwardUI : GameWindow
{
    private Animation anim;
    private Text award;
    private Text taskValue;
    private GameObject mask;
    private Transform guangTm;
    private I2.Loc.Localize describe;
    private Image bar;
    private GameObject doubleObj;

    private int awardNum;
    /// <summary>
    /// Setting true starts the grow phase; false stops both phases.
    /// </summary>
    private bool doChangeScale
    {
        get { return _doChangeScale; }
        set
        {
            _doChangeScale = value;
            if (_doChangeScale)
            {
                largenState = true;
            }
            else
            {
                largenState = false;
                diminishState = false;
            }
        }
    }

    private bool _doChangeScale;
    private bool largenState;
    private bool diminishState;
    private float scale = 1;

    public override void init()
    {
        anim = transform.GetComponent<Animation>();
        award = transform.Find("Award/Text").GetComponent<Text>();
        taskValue = transform.Find("Task/Image/Text").GetComponent<Text>();
        mask = transform.Find("Mask").gameObject;
        guangTm = transform.Find("guang");
        describe = transform.Find("Task/describe").GetComponent<I2.Loc.Localize>();
        bar = transform.Find("Task/Image").GetComponent<Image>();
        doubleObj = transform.Find("DoubleBtn/DoubleObj").gameObject;

        Button doubleBtn = doubleObj.GetComponent<Button>();
        doubleBtn.onClick.AddListener(btnCallBack_Double);

        Button backBtn = transform.Find("BackBtn").GetComponent<Button>();
        backBtn.onClick.AddListener(btnCallBack_Back);
    }


    /// <summary>
    /// The progress text shows param on both sides of the slash, and the bar is reset to empty so
    /// Update can fill it. The double button appears only if a video is already loaded.
    /// </summary>
    public void showTaskAward(int param, int awardNum, string describeStr)
    {
        this.awardNum = awardNum;
        taskValue.text = string.Format("{0:D}/{0:D}", param);
        award.text = awardNum + string.Empty;

        bar.fillAmount = 0;

        describe.SetTerm(describeStr);

        doubleObj.SetActive(SingleClass<OS_GameManage>.Interface.IsRewardVideoAdLoaded);


        GA_Ctrl.Task_VideoLoaded(SingleClass<OS_GameManage>.Interface.IsRewardVideoAdLoaded);

        AdMgr.Instance.HideBannerAd();

        mask.SetActive(false);
        gameObject.SetActive(true);
    }

    public void btnCallBack_Double()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        AdMgr.Instance.ShowRewardVideoAd(onResult_Double);

        GA_Ctrl.Task_VideoWatchClick();

        // The mask blocks further input until the ad result arrives.
        mask.SetActive(true);
    }
    /// <summary>
    /// On success the reward doubles and the window closes after the pulse; any other result closes
    /// it with the original amount.
    /// </summary>
    private void onResult_Double(string result)
    {
        if (result.Equals("True"))
        {
            GA_Ctrl.RewardCount("TaskVideoWatch");
            awardNum *= 2;
            award.text = awardNum + string.Empty;

            doChangeScale = true;
        }
        else
        {
            btnCallBack_Back();
        }
    }

    public void btnCallBack_Back()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        mask.SetActive(true);
        closeTaskAward();
    }

    /// <summary>
    /// Gems are granted at once, before the closing animation; the banner ad and the previous
    /// window return when the animation ends.
    /// </summary>
    private void closeTaskAward()
    {
        OS_GemManage.Instance.onGemChange(awardNum,new Vector2(-55,60));

        playFinishAnimation(anim, "TaskAward", () =>
        {
            AdMgr.Instance.ShowBannerAd();
            WindowManage.Manage.onReturnToThePreviousLayer();
            gameObject.SetActive(false);
        });
    }

    void Update()
    {
        // The light turns by a fixed step each frame, not scaled by frame time.
        guangTm.Rotate(-guangTm.forward);
        // The bar fills from empty to full in about one second.
        if (bar.fillAmount < 1)
        {
            bar.fillAmount += Time.deltaTime;
        }

        if (doChangeScale)
        {

            // The scale grows at 2 per second up to just over 1.5 and then shrinks back to 1, each
            // half taking about 0.25 s, and then the window closes with the doubled reward.
            if (largenState)
            {
                scale += Time.deltaTime * 2;

                if (scale > 1.5f)
                {
                    largenState = false;
                    diminishState = true;
                }
            }
            if (diminishState)
            {
                scale -= Time.deltaTime * 2;

                if (scale <= 1)
                {
                    doChangeScale = false;
                    scale = 1;
                    closeTaskAward();

                }
            }


            award.transform.localScale = Vector3.one * scale;
        }

    }

}
