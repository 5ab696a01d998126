/*
 * The storage and text side of OS_ArtifactData: its PlayerPrefs key and save, the gem price of a
 * level, the gem shortage tip, and the two records of the one OS_ArtifactManage that checkNextLv
 * compares. That manager is made on first use and made again when a new GameDataManage is live.
 */
using I2.Loc;
using LitJson;
using UnityEngine;

public partial class OS_ArtifactData
{
    static OS_ArtifactManage artifactManage;
    static GameDataManage artifactManageData;

    static OS_ArtifactManage ArtifactManage
    {
        get
        {
            if (artifactManage == null || !ReferenceEquals(artifactManageData, SingleClass<GameDataManage>.Interface))
            {
                artifactManageData = SingleClass<GameDataManage>.Interface;
                artifactManage = new OS_ArtifactManage();
            }
            return artifactManage;
        }
    }

    OS_ArtifactData OS_ArtifactData_tenBalls { get { return ArtifactManage.OS_ArtifactData_tenBalls; } }
    OS_ArtifactData OS_ArtifactData_InGemSkins { get { return ArtifactManage.OS_ArtifactData_InGemSkins; } }

    static class tips
    {
        public const string getGemUnLock = "getGemUnLock";
    }

    string getStrKey()
    {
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
