/*
 * Wraps the native ad bridge in a singleton that is created on first access. Interstitial and
 * rewarded calls pass their callbacks straight to Connect. Banner requests are throttled by a
 * real-time timestamp. A PlayerPrefs key records whether the rating prompt was accepted before the
 * store page opens.
 */
using UnityEngine;
using static NativeConnect;
using System;

public class AdMgr 
{
    public static AdMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AdMgr();
            }
            return _instance;
        }
    }

    static AdMgr _instance = null;

    /// <summary>
    /// 检查广告开关
    /// </summary>
    bool noAds
    {
        get
        {
            int AdsOpen = PlayerPrefs.GetInt("NoAsd");
            return AdsOpen == 1;
        }
    }

    public bool IsRewardVideoAdLoaded
    {
        get
        {
            return Connect.VideoState;
        }
    }

    #region interstitial

    /// <summary>
    /// 播放中插指的回调处理
    /// </summary>
    public void ShowInterAd(System.Action<string> adPlayClosedCallBack = null)
    {
        Connect.showBlock(adPlayClosedCallBack ?? delegate { });
    }
    #endregion

    #region banner
    /// <summary>
    /// 显示广告条
    /// </summary>
    private float lastShowBannerTime;
    public void ShowBannerAd()
    {
        // Zero means the banner is not showing, so the call always shows it. Later
        // calls show it again only after more than 90 real seconds: if it was shown at 10 s, a
        // call at 60 s is ignored and a call at 101 s shows it.
        if (lastShowBannerTime == 0)
        {
            Connect.showBanner();
            lastShowBannerTime = Time.realtimeSinceStartup;
        }
        else
        {
            if (Time.realtimeSinceStartup - lastShowBannerTime > 90)
            {
                Connect.showBanner();
                lastShowBannerTime = Time.realtimeSinceStartup;
            }
        }
    }

    public void HideBannerAd()
    {
        lastShowBannerTime = 0;
        Connect.hideBanner();
    }
    #endregion

    #region rewardedvideo
    public void ShowRewardVideoAd(System.Action<string> playResult)
    {
        Connect.showVideo(playResult);

    }


    #endregion

    #region 好评
    /// <summary>
    /// 判断是否点击过要好评
    /// </summary>
    public bool isYes
    {
        get
        {
            // Only the key's presence matters. btnYes stores "0", but any stored value counts as
            // yes.
            if (PlayerPrefs.HasKey("HaoPing"))
                return true;
            else
                return false;
        }
    }
    public void btnYes()
    {
        PlayerPrefs.SetString("HaoPing", "0");
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.helixrush");
    }



    #endregion

}
