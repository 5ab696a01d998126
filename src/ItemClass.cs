/*
 * The two unlockable skills.
 */
public enum ItemClass
{
    TenBalls,
    InGemSkins,
}
