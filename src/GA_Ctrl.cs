/*
 * Turns gameplay and screen actions into analytics events. Each method is one static call to
 * Connect.postEvent with a category, an action and a label string. Booleans and numbers are joined
 * to an empty string, so true is sent as "True" and a score of 30 as "30". Floats are formatted
 * with the current culture. No state is kept and no call order is needed.
 */
using UnityEngine;
using static NativeConnect;

public class GA_Ctrl
{

	#region Home界面

    public static void click_Share()
    {
		Connect.postEvent("HomeScreen", "Click", "Share");
    }
    public static void click_Skin()
    {
		// The label is "Shop" even though the method is named for skins, so these events appear
		// under Shop.
		Connect.postEvent("HomeScreen", "Click", "Shop");
    }
    public static void click_Set()
    {
		Connect.postEvent("HomeScreen", "Click", "Set");
    }

    public static void click_Signin(bool state)
    {
		Connect.postEvent("HomeScreen", "Signin", "" + state);
    }

    public static void click_Mode(string mode)
    {
		Connect.postEvent("HomeScreen", "Mode",mode);

    }
    public static void click_Gift(bool state)
    {
		Connect.postEvent("HomeScreen", "Gift", "" + state);

    }

    #endregion

	#region 推送对挑战房间的参与

    public static void click_Challenge(string ChallengeID, bool state)
    {
		// The challenge ID goes in the action slot and the outcome in the label, so each challenge
		// gets its own action.
		Connect.postEvent("Challenge/Quest", ChallengeID, "" + state);
    }
    #endregion

	#region 第一次对游戏中的时间
    /// <summary>
    /// 首次玩游戏死亡时间
    /// </summary>
    /// <param name="FirstDieTime"></param>
    public static void FirstGamePlayNumber(int FirstDieTime)
    {
		// Nothing here checks that this is the first game; the caller decides when to send it.
		Connect.postEvent("GamePlay", "FirstGamePlayNumber","" + FirstDieTime);

    }
    /// <summary>
    /// 首次玩家进入首页的时间
    /// </summary>
    /// <param name="FirstHomeScreen"></param>
    public static void PlayFirstHomeScreen(float FirstHomeScreen)
    {
		Connect.postEvent("GamePlay", "FirstHomeScreen", "" + FirstHomeScreen);
    }
    #endregion

	#region 对皮肤的购买数据

    /// <summary>
    /// 用钱买
    /// </summary>
    /// <param name="SkinID"></param>
    /// <param name="state"></param>
    public static void click_SkinBuy(string SkinID, bool state)
    {
		Connect.postEvent("SkinBuy", SkinID, "" + state);
    }
    /// <summary>
    /// 看视屏解锁
    /// </summary>
    /// <param name="SkinID"></param>
    /// <param name="state"></param>
    public static void click_SkinBuyWatchAd(string SkinID, bool state)
    {
		// The prefix and the flag are joined with no separator, giving "DemovideowatchTrue" or
		// "DemovideowatchFalse". click_SkinBuy sends just "True" or "False".
		Connect.postEvent("SkinBuy", SkinID, "Demovideowatch"+state);
    }


    #endregion

	#region 无尽模式中玩家的存活时间与得分统计

    public static void EndlessLevelPlayTimeORHitScore(int DieTime, int HitScore)
    {
		// Survival time goes in the action and the score in the label. For example, DieTime 42 and
		// HitScore 310 post ("EndlessLevelTime", "42", "310").
		Connect.postEvent("EndlessLevelTime", "" + DieTime, "" + HitScore);
    }

    #endregion

    #region 复活界面统计数据

    /// <summary>
    /// 玩家进入复活界面拿到的广告数据
    /// </summary>
    /// <param name="state"></param>
    public static void Fuhuo_VideoLoaded(bool state)
    {
		Connect.postEvent("ReviveScreen", "ScreenReviveLoaded", "" + state);
    }
    /// <summary>
    /// 玩家进入复活界面拿到插屏数据
    /// </summary>
    /// <param name="state"></param>
    public static void Fuhuo_InterADShow(bool state)
    {
		Connect.postEvent("ReviveScreen", "InterAdShow", "" + state);
    }
    /// <summary>
    /// 玩家进入复活界面继续游戏按钮的点击率
    /// </summary>
    public static void Fuhuo_ContinueClick()
    {
		// Click events on this screen all use the action "Click" and differ only by label.
		Connect.postEvent("ReviveScreen", "Click", "ContinueClick");

    }
    /// <summary>
    /// 玩家进入复活界面看广告的点击率
    /// </summary>
    public static void Fuhuo_VideoWatchClick()
    {
		Connect.postEvent("ReviveScreen", "Click", "ReviveWatchClick");
    }

    #endregion

    #region 结算界面统计数据
    /// <summary>
    /// 网速不好的时候进入结算界面广告加载情况
    /// </summary>
    /// <param name="state"></param>
    public static void JieSuan_VideoLoaded(bool state)
    {
		// Follows the revive screen's pattern: one event for whether the video loaded, plus a
		// separate click event for each button.
		Connect.postEvent("SettlementScreen", "SettlementScreenVideoLoaded", "" + state);
    }
    public static void JieSuan_VideoWatchClick()
    {
		Connect.postEvent("SettlementScreen", "Click", "VideoWatchClick");
    }
    public static void JieSuan_GiftClick()
    {
		Connect.postEvent("SettlementScreen", "Click", "GiftClick");
    }
    public static void JieSuan_GoHomeClick()
    {
		Connect.postEvent("SettlementScreen", "Click", "GoHomeClick");
    }
    public static void JieSuan_RestartClick()
    {
		Connect.postEvent("SettlementScreen", "Click", "RestarClick");
    }

    #endregion

    #region 评价界面

    public static void click_Evaluationpage_Yes(float GameTime, int BestScore)
    {
		// The values are prefixed inside the strings, so GameTime 12.5 and BestScore 30 give
		// "GameTime12.5" and "BestScore30". The yes and no variants differ only in category.
		Connect.postEvent("Evaluationpage_yes", "GameTime" + GameTime, "BestScore" + BestScore);
    }
    public static void click_Evaluationpage_No(float GameTime, int BestScore)
    {
		Connect.postEvent("Evaluationpage_No", "GameTime" + GameTime, "BestScore" + BestScore);
    }

    #endregion

    #region 分享界面

    public static void click_skinshare(bool state)
    {
		Connect.postEvent("Sharescene", "skinshare","" + state);
    }
    public static void click_rankshare(bool state)
    {
		Connect.postEvent("Sharescene", "rankshare", "" + state);
    }

    #endregion

    #region 玩家暂停次数
    /// <summary>
    /// 玩家暂停次数
    /// </summary>
    /// <param name="mode"></param>
    /// <param name="count"></param>
    public static void PlayerCount(string mode,int count)
    {
		// The mode is the action and the count is the label, so counts for each mode stay
		// separate.
		Connect.postEvent("PlayerCount", mode, "" + count);
    }
    #endregion

    #region 玩家打开次数，进入游戏次数

    public static void OpenGame()
    {
		// The label is always "1", so each call counts as one occurrence.
		Connect.postEvent("OpenGame", "OpenGame", "1");

    }
    public static void EnterGame()
    {
		Connect.postEvent("EnterGame", "Fist", "1");
    }

    #endregion

    #region 玩家关卡通过概率

    public static void Level(int level, bool state)
    {
		// The level number is the action and the pass or fail flag is the label. For example, a
		// failed level 5 posts ("Level", "5", "False").
		Connect.postEvent("Level", "" + level, "" + state);

    }

    #endregion

	#region  任务界的数据统计

    /// <summary>
    /// 网速不好的时候进入任务界面广告加载情况
    /// </summary>
    /// <param name="state"></param>
    public static void Task_VideoLoaded(bool state)
    {
		// The task, turn and gift screens share one shape: a flag event under
		// "<Screen>VideoLoaded", plus a "Click"/"VideoWatchClick" event.
		Connect.postEvent("TaskScreen", "TaskScreenVideoLoaded","" + state);
    }

    public static void Task_VideoWatchClick()
    {
		Connect.postEvent("TaskScreen", "Click","VideoWatchClick");
    }

    #endregion

	#region 转盘界面的数据统计
    /// <summary>
    /// 网速不好的时候进入转盘界面广告加载情况
    /// </summary>
    /// <param name="state"></param>
    public static void Turn_VideoLoaded(bool state)
    {
		Connect.postEvent("TurnScreen", "TurnScreenVideoLoaded","" + state);

    }


    public static void Turn_VideoWatchClick()
    {
		Connect.postEvent("TurnScreen", "Click", "VideoWatchClick");
    }
    #endregion

    #region  礼包界面的数据统计
    /// <summary>
    /// 网速不好的时候进入礼包界面广告加载情况
    /// </summary>
    /// <param name="state"></param>
    public static void Gift_VideoLoaded(bool state)
    {
		Connect.postEvent("GiftScreen", "GiftScreenVideoLoaded","" + state);
    }


    public static void Gift_VideoWatchClick()
    {
		Connect.postEvent("GiftScreen", "Click", "VideoWatchClick");
    }
    #endregion

    #region 皮肤商店统计
    /// <summary>
    /// 皮肤使用次数
    /// </summary>
    /// <param name="SkinID"></param>
    public static void click_SkinUse(string SkinID)
    {
		// The skin ID is the action and the label is always "use".
		Connect.postEvent("SkinUse", SkinID, "use");
    }
    #endregion

	#region 网速不好的时候点击广告的情况
    public static void RewardCount(string str)
    {
        Connect.postEvent("RewardCount", "VideoWatch", str);
    }
    #endregion

}
