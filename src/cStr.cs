/*
 * PlayerPrefs key names used by OS_turn and GameSettingManager; each key is its own name.
 */
public class cStr
{
    public const string firstGame_O_K = "firstGame_O_K";
    public const string setFirstSkin = "setFirstSkin";
    public const string Timer = "Timer";
    public const string Zerotimer = "Zerotimer";
    public const string OnlineTime = "OnlineTime";
    public const string HasGet = "HasGet";
    public const string LastLoginTimer = "LastLoginTimer";
    public const string Day_Turn = "Day_Turn";
    public const string Day_NumberOfTurns = "Day_NumberOfTurns";
    public const string Day_LastTurnTimer = "Day_LastTurnTimer";
}
