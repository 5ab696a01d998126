/*
 * Tracks lives and a regeneration stamp, saved as the string lifeNum,lifeTimeStamp under
 * lifeDataK. Lives are not ticked over time; modifyLifeTimeStamp adds the lives owed since the
 * stamp whenever it is called, then saves and calls initProTimer.
 */
using System;
using UnityEngine;

/// <summary>
/// 主角生命值数据
/// </summary>
public partial class OS_LifeData
{
    public int lifeNum;
    public long lifeTimeStamp;

    //主角生命值增加速度(秒)
    public long grow_interval { get { return GameDevData.growInterval; } }
    //主角上限生命值
    public int MaxNumLife { get { return GameDevData.maxNumLife; } }

    #region 接口
    public void initMData()
    {
        string v = PlayerPrefs.GetString("lifeDataK");
        if (string.IsNullOrEmpty(v))
        {
            // With nothing saved, play starts at MaxNumLife lives stamped now.
            v = getDefData();
        }

        string[] s = v.Split(',');
        lifeNum = int.Parse(s[0]);
        lifeTimeStamp = long.Parse(s[1]);
    }

    public void save()
    {
        string v = string.Concat(lifeNum, ",", lifeTimeStamp);
        PlayerPrefs.SetString("lifeDataK", v);
    }

    string getDefData()
    {
        return string.Concat(MaxNumLife, ",", Helper.getNowTimer());
    }

    //玩家死亡，主角生命值减少
    public void die()
    {
        // At zero lives a death changes nothing, not even the stamp.
        if (lifeNum <= 0)
        {
            return;
        }
        // Time spent at full lives earns nothing: the regrowth clock starts at this death.
        if (lifeNum >= MaxNumLife)
        {
            lifeTimeStamp = Helper.getNowTimer();
        }
        lifeNum--;
        modifyLifeTimeStamp();
    }

    public void modifyLifeTimeStamp()
    {
        if (lifeTimeStamp == 0)
        {
            lifeTimeStamp = Helper.getNowTimer();
        }
        else
        {
            long interval = Helper.getNowTimer() - lifeTimeStamp;
            if (interval >= 0)
            {
                // Whole intervals become lives and the remainder is kept. For example, an interval
                // of 700 with grow_interval 300 adds 2 lives and moves the stamp to now - 100.
                lifeNum += (int)(interval / grow_interval);
                lifeNum = Mathf.Min(lifeNum, MaxNumLife);

                lifeTimeStamp = Helper.getNowTimer() - (interval % grow_interval);
            }
            else
            {
                // A stamp later than now restarts at now without granting lives.
                lifeTimeStamp = Helper.getNowTimer();
                Debug.LogError("ad:" + interval);
            }
        }

        save();
        initProTimer();
    }
    #endregion
}
