/*
 * Fixed game design values: life regrowth, the life cap and the skill unlock stages.
 */
public class GameDevData
{
    //主角生命值增加速度(秒)
    public const long growInterval = 300;
    //主角上限生命值
    public const int maxNumLife = 5;

    public const int SkillUnlockConditions = 10;
    public const int SkillUnlockConditions_Future = 10;
    public const int UnLockSkills_stageA = 5;

    public static int getSkillUnlockCount(ItemClass item)
    {
        return 10;
    }
}
