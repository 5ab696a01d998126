/*
 * Keeps tutorial flags, the last login stamp and the daily online gift state in PlayerPrefs.
 * Timestamps are written as strings and read back with long.Parse, and missing keys read as 0.
 * savePlaytime adds the time since its last call, then runs updateZeroTime. updateZeroTime wipes
 * the gift state when a newer zero stamp or a ZeroTimer data change is seen.
 */
using UnityEngine;

/// <summary>
/// 游戏初始化数据
/// </summary>
public class GameSettingManager
{
    #region 新手引导
    public void setFirstGame(bool v)
    {
        // Stored as 1 or 0; getFirstGame treats a missing key as false.
        PlayerPrefs.SetInt(cStr.firstGame_O_K, v ? 1 : 0);
    }

    public bool getFirstGame()
    {
        return PlayerPrefs.GetInt(cStr.firstGame_O_K, 0) == 1;
    }
    #endregion

    #region 皮肤新手引导
    public void setFirstSetSkinEnd()
    {
        PlayerPrefs.SetInt(cStr.setFirstSkin, 1);
    }

    public bool isFirstSetSkinEnd()
    {
        return PlayerPrefs.GetInt(cStr.setFirstSkin, 0) == 1;
    }
    #endregion

    #region 每日首次登录奖励
    //弹出玩家每日登录界面
    public void updateLastDays()
    {
        // Writes the stamp only when none is stored, so later calls keep the first recorded value.
        if (!isHaveLastLogintimer())
        {
            long nowTimer = Helper.getNowTimer();
            Debug.LogError("By:" + nowTimer);
            setLastlogintimer(nowTimer);
        }
    }

    #endregion 每日首次登录奖励

    #region 每日在线礼包
    double _onlineTime;
    public void forcedToClearDayOnTime()
    {
        setZeroTimer();
        setLasttime(0);
        setHasget(false);
    }

    public double getHasPlaytime()
    {
        return _onlineTime;
    }

    public void savePlaytime()
    {
        long timer = (long)Helper.getTimer();
        if (FreeGiftmgr.Instance().isCanStart)
        {
            double lastTimer = getLasttime();

            // Adds the time since the saved Timer to the stored total; for example, total 120,
            // Timer 1000 and now 1060 give 180. Nothing is added while FreeGiftmgr cannot start.
            _onlineTime = lastTimer + (timer - getTimer());
            Debug.Log(string.Format("【声明时间差】{0},{1},{2}", lastTimer, timer, getTimer()));
            setLasttime(_onlineTime);
        }

        // Timer moves to now even when nothing is counted, so an uncounted stretch is never added
        // later.
        setTime(timer);
        updateZeroTime();
    }

    public void updateZeroTime()
    {
        bool isChange = OS_GameManage.Interface.IsDataChange(DataChangeType.ZeroTimer);
        // Resets when the saved zero stamp is older than Helper.getZeroTimerStamp or the ZeroTimer
        // change flag is set.
        if (getZerotimer() < Helper.getZeroTimerStamp() || isChange)
        {
            forcedToClearDayOnTime();
        }
    }

    public long getTimer()
    {
        long l = 0;
        if (PlayerPrefs.HasKey(cStr.Timer))
        {
            string oldTime = PlayerPrefs.GetString(cStr.Timer);
            l = long.Parse(oldTime);
        }
        return l;
    }

    public long getZerotimer()
    {
        long l = 0;
        if (PlayerPrefs.HasKey(cStr.Zerotimer))
        {
            string oldTime = PlayerPrefs.GetString(cStr.Zerotimer);
            l = long.Parse(oldTime);
        }
        return l;
    }


    //在线礼包中倒计时时间
    public long getLasttime()
    {
        long l = 0;
        if (PlayerPrefs.HasKey(cStr.OnlineTime))
        {
            string oldTime = PlayerPrefs.GetString(cStr.OnlineTime);
            l = long.Parse(oldTime);
        }
        return l;
    }

    public bool getHasget()
    {
        return PlayerPrefs.GetInt(cStr.HasGet, 0) == 1;
    }

    public void setTime(long v)
    {
        PlayerPrefs.SetString(cStr.Timer, v + "");
    }

    public void setZeroTimer()
    {
        PlayerPrefs.SetString(cStr.Zerotimer, Helper.getZeroTimerStamp() + "");
        Debug.LogError("By:0" + Helper.getZeroTimerStamp());
    }

    public void setLasttime(double v)
    {
        PlayerPrefs.SetString(cStr.OnlineTime, v + "");
    }

    public void setHasget(bool v)
    {
        PlayerPrefs.SetInt(cStr.HasGet, v ? 1 : 0);
    }


    #endregion 每日在线礼包

    #region 距离上一次退出游戏时所经过的天数
    public void setLastlogintimer(long v)
    {
        PlayerPrefs.SetString(cStr.LastLoginTimer, v + "");
    }

    public bool isHaveLastLogintimer()
    {
        return PlayerPrefs.HasKey(cStr.LastLoginTimer);
    }

    public bool isGeChuDayLogin()
    {
        bool bGeChu = false;
        // Reports a first-day login only once OS_GameManage has initialised its data and while no
        // login stamp is stored.
        if (OS_GameManage.Interface.isInitData)
        {
            bGeChu = !isHaveLastLogintimer();
        }
        return bGeChu;
    }

    public long getLastlogintimer()
    {
        long result = 0;
        if (isHaveLastLogintimer())
        {
            string tempTimer = PlayerPrefs.GetString(cStr.LastLoginTimer);
            result = long.Parse(tempTimer);
        }
        return result;
    }

    public int getLastReturnDay()
    {
        long timer = Helper.getNowTimer();
        long lastLogintimer = getLastlogintimer();
        // Integer division by 86400 counts whole days, treating the difference as seconds; 100000
        // gives 1.
        return (int)((timer - lastLogintimer) / 86400);
    }
    #endregion
}
