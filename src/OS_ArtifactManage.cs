/*
 * Manages two unlockable skills, TenBalls and InGemSkins. Each is an OS_ArtifactData whose level
 * and active flag are loaded from PlayerPrefs as JSON. Its level indexes GameDataManage's
 * List_ArtifactDATA table, and the table's last index is the top level. autoOpenSkill activates a
 * skill from the stage reached, and checkLevelUp spends gems through OS_GameManage to raise a
 * level.
 */
using LitJson;
using UnityEngine;

/// <summary>
/// 游戏精华管理类
/// </summary>
public class OS_ArtifactManage
{
    public OS_ArtifactManage()
    {
        // The property initializers below have already created both records, so init can load them
        // here.
        OS_ArtifactData_tenBalls.init();
        OS_ArtifactData_InGemSkins.init();
    }



    /// <summary>
    /// 从当前到达的层数判断是否开启道具
    /// </summary>
    /// <param name="stage"></param>
    public void autoOpenSkill(ItemClass mItem, int stage)
    {
        OS_ArtifactData itemData = null;
        switch (mItem)
        {
            case ItemClass.TenBalls:
                itemData = OS_ArtifactData_tenBalls;
                break;
            case ItemClass.InGemSkins:
                itemData = OS_ArtifactData_InGemSkins;
                break;
            default:
                return;
        }

        if (itemData != null)
        {
            // getSkillUnlockCount must not return 0, or the division throws. hasOpen depends only
            // on the level, so the loop makes at most one setActive(true) call. With a count of
            // 10, stage 25 gives 2 and activates a skill below the top level; stage 9 gives 0 and
            // does nothing.
            int unlockCount = GameDevData.getSkillUnlockCount(mItem);
            int int_stage = stage / unlockCount;
            for (int i = 1; i <= int_stage; i++)
            {
                if (!itemData.hasOpen())
                {
                    itemData.setActive(true);
                    break;
                }
            }
        }
    }

    public OS_ArtifactData OS_ArtifactData_tenBalls { get; } = new OS_ArtifactData(ItemClass.TenBalls);
    public OS_ArtifactData OS_ArtifactData_InGemSkins { get; } = new OS_ArtifactData(ItemClass.InGemSkins);
}

public partial class OS_ArtifactData
{
    // 10球 0=0级 1=1级 ... 
    public int TenBalls;

    //宝石自动收集
    public int InGemSkins;

    ItemClass mItem;

    OS_ArtifactDATA_CS cs;
    PRO_ArtifactDATA pro;
    public OS_ArtifactData(ItemClass mItem)
    {
        this.mItem = mItem;
    }

    #region 接口

    public void init()
    {
        string strdata = PlayerPrefs.GetString(getStrKey());
        // With nothing saved, a new OS_ArtifactDATA_SC supplies level 0, inactive.
        OS_ArtifactDATA_SC m = !string.IsNullOrEmpty(strdata) ?
        JsonMapper.ToObject<OS_ArtifactDATA_SC>(strdata) : new OS_ArtifactDATA_SC();
        cs = m.cs;

        PRO_ArtifactDATA[] list_pro = SingleClass<GameDataManage>.Interface.List_ArtifactDATA;
        // cs.level must be a valid index into the table, or this lookup throws.
        pro = list_pro[cs.level];
    }

    public void setActive(bool v)
    {
        cs.active = v;
        save();
    }

    public OS_ArtifactDATA_SC getSC()
    {
        OS_ArtifactDATA_SC sc = new OS_ArtifactDATA_SC();
        // Wraps the live cs reference, so changes made through the result reach this record.
        sc.cs = cs;
        return sc;
    }

    public bool hasOpen()
    {
        PRO_ArtifactDATA[] list_pro = SingleClass<GameDataManage>.Interface.List_ArtifactDATA;
        return cs.level == list_pro.Length - 1;
    }


    //-------------------数据操作------------
    //升级
    bool mItemLevelUp()
    {
        PRO_ArtifactDATA[] list_pro = SingleClass<GameDataManage>.Interface.List_ArtifactDATA;
        if (cs.level < list_pro.Length - 1)
        {
            cs.level++;

            save();
            pro = list_pro[cs.level];
            return true;
        }

        return false;
    }

    public bool checkNextLevelUp()
    {
        PRO_ArtifactDATA[] list_pro = SingleClass<GameDataManage>.Interface.List_ArtifactDATA;
        if (cs.level < list_pro.Length - 1)
        {
            PRO_ArtifactDATA pro = list_pro[cs.level + 1];
            if (OS_GameManage.Interface.maxStage >= pro.needStage)
            {
                return true;
            }
        }
        return false;
    }

    public bool checkLevelUp(int iStage)
    {
        int nLv = checkNextLv(iStage);
        if (nLv > 0)
        {
            int nGem = getLevelUpGem(mItem, nLv);
            // If setGem(-nGem) fails, the level stays unchanged and the gem dialog opens.
            if (OS_GameManage.Interface.setGem(-nGem))
            {
                SoundManager.Manage.playEffectById((int)SoundClip.uiUpgradeTree);
                mItemLevelUp();
                return true;
            }
            else
            {
                OS_MsgBoxMgr.Instance.ShowGemDialog((TextInit(tips.getGemUnLock, "--1")));
            }
        }
        return false;
    }

    OS_ArtifactDATA_CS tenBallsCs;
    OS_ArtifactDATA_CS inGemSkinsCs;
    int checkNextLv(int iStage)
    {
        // Returns the next level of this record, TenBalls or InGemSkins, or -1 when it does not
        // qualify.
        if (iStage < GameDevData.UnLockSkills_stageA)
        {
            return -1;
        }

        if (tenBallsCs == null)
        {
            OS_ArtifactData_tenBalls.mItem = ItemClass.TenBalls;
            tenBallsCs = OS_ArtifactData_tenBalls.cs;
        }

        if (inGemSkinsCs == null)
        {
            OS_ArtifactData_InGemSkins.mItem = ItemClass.InGemSkins;
            inGemSkinsCs = OS_ArtifactData_InGemSkins.cs;
        }

        PRO_ArtifactDATA[] norData = SingleClass<GameDataManage>.Interface.List_ArtifactDATA;
        if (mItem == ItemClass.TenBalls && iStage >= GameDevData.SkillUnlockConditions
            && tenBallsCs.level < norData.Length - 1
            && !isOver_skillA(tenBallsCs, inGemSkinsCs, iStage)
            )
        {
            return tenBallsCs.level + 1;
        }
        if (mItem == ItemClass.InGemSkins && iStage >= GameDevData.SkillUnlockConditions_Future
            && inGemSkinsCs.level < norData.Length - 1
            && !isOver_skillB(tenBallsCs, inGemSkinsCs, iStage)
             )
        {
            return inGemSkinsCs.level + 1;
        }
        return -1;
    }

    bool isOver_skillA(OS_ArtifactDATA_CS cs_2, OS_ArtifactDATA_CS cs_f, int iStage)
    {
        // Holds the first skill back at the one stage where both levels match; with
        // SkillUnlockConditions 10 and both at level 2, stage 20 returns true.
        return (cs_2.level == cs_f.level) && (iStage == cs_2.level * GameDevData.SkillUnlockConditions);
    }

    bool isOver_skillB(OS_ArtifactDATA_CS cs_2, OS_ArtifactDATA_CS cs_f, int iStage)
    {
        // Holds the second skill back while it trails the first, but only at the stage equal to
        // its level times SkillUnlockConditions_Future plus UnLockSkills_stageA.
        return (cs_2.level > cs_f.level) && (iStage == cs_f.level * GameDevData.SkillUnlockConditions_Future + GameDevData.UnLockSkills_stageA);
    }
    #endregion 接口
}

public class OS_ArtifactDATA_CS
{
    public int level;
    public bool active;
}

public class OS_ArtifactDATA_SC
{
    /// <summary>
    /// Initialised here, so a new SC never carries a null cs.
    /// </summary>
    public OS_ArtifactDATA_CS cs = new OS_ArtifactDATA_CS();
}
