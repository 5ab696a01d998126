/*
 * The storage and text side of OS_ArtifactData: its PlayerPrefs key and save, the gem price of a
 * level, the gem shortage tip, and the two records of the one OS_ArtifactManage that checkNextLv
 * compares: those of the manager made last, or, when no caller has made one, of one made on first
 * use.
 */
using I2.Loc;
using LitJson;
using UnityEngine;

public partial class OS_ArtifactData
{
    // The last record of each item that init loaded or save wrote (both read getStrKey): the
    // records of the OS_ArtifactManage made last, so checkNextLv sees the levels its caller raises.
    static OS_ArtifactData[] records = new OS_ArtifactData[2];

    static OS_ArtifactData record(ItemClass item)
    {
        if (records[(int)item] == null)
        {
            new OS_ArtifactManage();
        }
        return records[(int)item];
    }

    OS_ArtifactData OS_ArtifactData_tenBalls { get { return record(ItemClass.TenBalls); } }
    OS_ArtifactData OS_ArtifactData_InGemSkins { get { return record(ItemClass.InGemSkins); } }

    static class tips
    {
        public const string getGemUnLock = "getGemUnLock";
    }

    string getStrKey()
    {
        records[(int)mItem] = this;
        return "ArtifactData_" + mItem;
    }

    void save()
    {
        PlayerPrefs.SetString(getStrKey(), JsonMapper.ToJson(getSC()));
    }

    int getLevelUpGem(ItemClass item, int level)
    {
        return SingleClass<GameDataManage>.Interface.List_ArtifactDATA[level].needGem;
    }

    string TextInit(string term, string value)
    {
        return string.Format(ScriptLocalization.Get(term), value);
    }
}
