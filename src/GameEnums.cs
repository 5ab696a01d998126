/// <summary>
/// Holds shared game constants with explicit values. Several are used as plain ints: SoundClip is
/// cast in playEffectById calls, and TerraceMaterialType serves as a skin property id in
/// BlockMaterialManager.
/// </summary>
public enum ArenaType
{
    StageMode = 1,
    EndlessMode = 2,
}

public enum BallState
{
    Normalcy = 1,
    InvincibleState = 2,
    Die = 3,
    Promoted = 4,
    FreeFall = 5,
}

public enum GameState
{
    InHall = 1,
    InGame = 2,
    Stop = 3,
    GameOver = 4,
}

public enum GiftState
{
    AlreadyGet = 1,
    AbleToGet = 2,
    NotGet = 3,
}

/// <summary>
/// Ids are grouped by thousands (1xxx, 2xxx, 3xxx) and passed on as ints, so renumbering changes
/// the id that a sound lookup receives.
/// </summary>
public enum SoundClip
{
    Button = 1001,
    RandomTurn = 1002,
    GemAdd = 1003,
    GemDisperse = 1004,
    Turn = 1005,
    uiUpgradeTree = 1006,
    Hit = 2001,
    BreakUp = 2002,
    Skill = 2003,
    Die = 2004,
    Thump = 2005,
    GameStart = 3001,
    GameScene = 3002,
    Restar = 3003,
    Promoted = 3004,
}

public enum TerraceMaterialType
{
    Security = 0,
    Obstacle = 1,
    Smashed = 2,
    Bottom = 3,
    Change = 4,
}

public enum TerraceType
{
    Security = 0,
    Obstacle = 1,
}

public enum WindowID
{
    OS_SetingUI = 1001,
    OS_StoreUI = 1002,
    OS_SkinUnlockUI = 1003,
    OS_ShowGiftUI = 1004,
    OS_ClearingUI = 1005,
    OS_TaskAwardUI = 1006,
    OS_RiseAgainUI = 1007,
    OS_OnlineGift = 1008,
    OS_Turntable = 1009,
    OS_PromotedUI = 1010,
    OS_DailyBonusUI = 1011,
    OS_PraiseUI = 1012,
    OS_LanguageUI = 1013,
}
