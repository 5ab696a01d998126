/*
 * Stores the prize wheel's daily data in PlayerPrefs. It keeps a turn count, the last turn time as
 * a string read with double.Parse, and a two-slot array under Day_Turn serialized by
 * JsonParseClass. A stored turn count marks an existing player, so initMData seeds the data only
 * once.
 */
using UnityEngine;

/// <summary>
/// 转盘的数据存储
/// </summary>
public class OS_turn
{
    public void initMData()
    {
        if (isNewPlayer())
        {
            double t = Helper.getTimer();
            // A new player gets a last turn time 86400 before now, 3 turns and a Day_Turn of [1,
            // 0].
            setLastTurnTime((t - 86400));
            setTurnCount(3);
            setDayTurn(0, 1);
        }
    }

    public void addDayTurn()
    {
        bool isChange = OS_GameManage.Interface.IsDataChange(DataChangeType.ZeroTimer);
        if (isChange)
        {
            // On a ZeroTimer data change, slot 0 restarts at 1 instead of growing.
            setDayTurn(0, 1);
        }
        else
        {
            int dayCount = getDayTurn(0);
            dayCount += 1;
            setDayTurn(0, dayCount);
        }
    }

    public int getDayTurn(int v)
    {
        int a = 0;
        if (GameDataManage.isHaveId(cStr.Day_Turn))
        {
            string jsonData = PlayerPrefs.GetString(cStr.Day_Turn);
            object[] objAry = (object[])JsonParseClass.jsonDeserializeObject(jsonData);
            // The unboxing cast needs the slot to deserialize as a boxed int; a missing key reads
            // as 0.
            a = (int)objAry[v];
        }

        return a;
    }

    public void setDayTurn(int v, int d)
    {
        object[] objAry;
        if (GameDataManage.isHaveId(cStr.Day_Turn))
        {
            string jsonData = PlayerPrefs.GetString(cStr.Day_Turn);
            objAry = (object[])JsonParseClass.jsonDeserializeObject(jsonData);
            objAry[v] = d;
        }
        else
        {
            if (v == 0)
            {
                // Without saved data, a new pair holds d at slot v and 0 in the other slot.
                objAry = new object[2] { d, 0 };
            }
            else if (v == 1)
            {
                objAry = new object[2] { 0, d };
            }
            else
            {
                Debug.LogError("设置数据错误");
                return;
            }
        }

        PlayerPrefs.SetString(cStr.Day_Turn, JsonParseClass.jsonSerializeObject(objAry));
    }

    public int getTurnCount()
    {
        if (PlayerPrefs.HasKey(cStr.Day_NumberOfTurns))
        {
            return PlayerPrefs.GetInt(cStr.Day_NumberOfTurns);
        }
        return 0;
    }

    public void setTurnCount(int v)
    {
        PlayerPrefs.SetInt(cStr.Day_NumberOfTurns, v);
    }

    //上次转盘的时间
    public double getLastTurnTime()
    {
        double v = 0;
        if (PlayerPrefs.HasKey(cStr.Day_LastTurnTimer))
        {
            string s = PlayerPrefs.GetString(cStr.Day_LastTurnTimer);
            v = double.Parse(s);
        }
        return v;
    }

    public void addTurnCount(int v)
    {
        bool isChange = OS_GameManage.Interface.IsDataChange(DataChangeType.ZeroTimer);
        // After a ZeroTimer change the count is replaced by v; otherwise v is added. For example,
        // 2 stored plus 3 gives 5, or 3 after a change.
        if (isChange)
        {
            setTurnCount(v);
        }
        else
        {
            int oldCount = getTurnCount();
            oldCount += v;
            setTurnCount(oldCount);
        }
    }

    public void setLastTurnTime(double d)
    {
        PlayerPrefs.SetString(cStr.Day_LastTurnTimer, d + "");
    }

    bool isNewPlayer()
    {
        return !PlayerPrefs.HasKey(cStr.Day_NumberOfTurns);
    }
}
