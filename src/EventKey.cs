/*
 * Names the events that EventManage dispatches between the game's managers and windows.
 */
public enum EventKey
{
	ChangeBackground,
	ChangeBuildingType,
	CreateCheckPoint,
	Fireworks,
	GameArenaBePromoted,
	GameClearing,
	GameContinue,
	GameEnterArena,
	PlayChangeSkin,
	PlayDie,
	PlayEnergyChange,
	PlayFreeFallEnd,
	PlayRapidDrop,
	PlayScoreChange,
	PlayStateChange,
	ReturnToTheHall,
	ThroughCheckPoint,
	UpDateDailyBonus,
	UpDateDailyBonusTime,
	UpDatePackage,
}
