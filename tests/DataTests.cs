/*
 * Drives the game's save, timer and table code directly, inside a main scene that DataScene loads
 * once for the whole class on a prefs file of its own. The tests share that scene and its
 * singletons, so one that changes shared state (the game's start-of-day stamp, the language
 * variable) puts it back before it ends. Saved data is checked as the raw PlayerPrefs string, then
 * read back through a new loader object. Capture hides expected console output and returns it for
 * the tests that check SDK and error lines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The main scene, loaded once in this process on a save of its own and signed in.</summary>
public sealed class DataScene : IDisposable
{
	/// <summary>
	/// A new GUID in the name gives each fixture its own prefs file, so no two runs share progress.
	/// </summary>
	readonly string prefs = Path.Combine(Path.GetTempPath(), "balldrop-" + Guid.NewGuid().ToString("N") + ".prefs");

	public DataScene()
	{
		// Set before the scene loads, so the prefs store opens this file and not a shared one.
		Environment.SetEnvironmentVariable("UNITY_PREFS", prefs);
		// The scene's start-up logging is swallowed; Engine.Run(2) lets its start code finish
		// before any test runs.
		DataTests.Capture(() => { Engine.LoadScene("Scenes/Main.layout"); Engine.Run(2); });
	}

	public void Dispose() => File.Delete(prefs);
}

/// <summary>
/// IClassFixture makes xunit build one DataScene for all these tests and dispose it after the last
/// one.
/// </summary>
public class DataTests : IClassFixture<DataScene>
{
	static OS_GameManage Game => OS_GameManage.Interface;

	public static string Capture(Action action)
	{
		// The old writer is kept so the finally can restore it even when the action throws, for
		// example a failing Assert inside it.
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try { action(); } finally { Console.SetOut(console); }
		return log.ToString();
	}

	static void Clear(params string[] keys) { foreach (string key in keys) PlayerPrefs.DeleteKey(key); }

	/// <summary>
	/// The setter passes the difference from the current count: going from 1000 to 900 hands setGem
	/// -100.
	/// </summary>
	static int Gems { get => OS_GemManage.Instance.PlayerGem; set => Game.setGem(value - Gems); }

	[Fact]
	public void Lives_DieSavesAndCountsDown()
	{
		Clear("lifeDataK");
		var life = new OS_LifeData();
		life.initMData();
		life.die();
		// The save is "lives,stamp"; from a full five, one death leaves 4 and starts the refill
		// clock now.
		Assert.Equal("4," + life.lifeTimeStamp, PlayerPrefs.GetString("lifeDataK"));
		// A range, not 300, leaves room for the clock to tick between die and the check.
		Assert.InRange(life.proTimer, 298, 300);
		var loaded = new OS_LifeData();
		loaded.initMData();
		Assert.Equal(4, loaded.lifeNum);

		// full for an hour: the death still costs a life
		PlayerPrefs.SetString("lifeDataK", "5," + (Helper.getNowTimer() - 3600));
		// An hour at five lives gives nothing more, so the death still lands on 4 with a fresh 300
		// s wait.
		loaded.initMData();
		loaded.die();
		Assert.Equal(4, loaded.lifeNum);
		Assert.InRange(loaded.proTimer, 298, 300);
	}

	[Fact]
	public void Lives_OwedCappedAndStampInFuture()
	{
		long now = Helper.getNowTimer();
		var life = new OS_LifeData();
		PlayerPrefs.SetString("lifeDataK", "1," + (now - 700));
		life.initMData();
		life.modifyLifeTimeStamp();
		// 700 s have passed since the stamp: two 300 s refills give 1+2=3 lives, and the 100 s
		// left over stay owed, so the stamp becomes now-100 and the next life is 200 s away.
		Assert.Equal("3," + (now - 100), PlayerPrefs.GetString("lifeDataK"));
		Assert.InRange(life.proTimer, 198, 200);

		PlayerPrefs.SetString("lifeDataK", "4," + (now - 3000));
		life.initMData();
		life.modifyLifeTimeStamp();
		// 3000 s would pay ten lives, but the count stops at 5 and, once full, no countdown is
		// left.
		Assert.Equal(5, life.lifeNum);
		Assert.Equal(0, life.proTimer);

		PlayerPrefs.SetString("lifeDataK", "2," + (now + 500)); // a stamp in the future
		life.initMData();
		Assert.Contains("[Error] ad:-", Capture(life.modifyLifeTimeStamp));
		Assert.Equal(2, life.lifeNum);
		// A stamp in the future is logged as an error, the lives are kept and the stamp is pulled
		// back to now.
		Assert.InRange(life.lifeTimeStamp, now, now + 2);

		PlayerPrefs.SetString("lifeDataK", "0," + (now - 10));
		life.initMData();
		life.die();
		// With no lives left a death changes nothing in the save.
		Assert.Equal("0," + (now - 10), PlayerPrefs.GetString("lifeDataK"));
	}

	[Fact]
	public void PrizeWheelDays_NewPlayerSeedAndSlots()
	{
		Clear(cStr.Day_Turn, cStr.Day_NumberOfTurns, cStr.Day_LastTurnTimer);
		var turn = new OS_turn();
		double now = Helper.getTimer();
		turn.initMData();
		Assert.Equal(3, turn.getTurnCount());
		// A new player's last spin is set a day back, within the two seconds the test may take.
		Assert.InRange(turn.getLastTurnTime(), now - 86400, now - 86398);
		Assert.Equal("[1,0]", PlayerPrefs.GetString(cStr.Day_Turn));
		turn.addTurnCount(2);
		turn.setDayTurn(1, 4);
		turn.addDayTurn();
		// addDayTurn raised slot 0 from 1 to 2 and left slot 1 at the 4 just set.
		Assert.Equal("[2,4]", PlayerPrefs.GetString(cStr.Day_Turn));
		turn.initMData();
		Assert.Equal(5, turn.getTurnCount());
	}

	[Fact]
	public void DayData_ZeroTimerResetsTurnsSlotsAndOnlineGift()
	{
		// The field is private, so reflection reads it and, in the finally, writes back the real
		// value for the other tests of the shared scene.
		var started = typeof(OS_GameManage).GetField("startZeroTimerStamp", BindingFlags.NonPublic | BindingFlags.Instance);
		object stamp = started.GetValue(Game);
		Assert.False(Game.IsDataChange(DataChangeType.ZeroTimer));
		started.SetValue(Game, Helper.getZeroTimerStamp() - 86400); // the game started yesterday
		try
		{
			Assert.True(Game.IsDataChange(DataChangeType.ZeroTimer));
			var turn = new OS_turn();
			turn.setTurnCount(2);
			turn.addTurnCount(3);
			// With the day changed, the 2 just set is not kept: adding 3 gives 3, not 5.
			Assert.Equal(3, turn.getTurnCount());
			turn.setDayTurn(0, 6);
			turn.setDayTurn(1, 4);
			turn.addDayTurn();
			// Likewise slot 0 starts over, so addDayTurn takes it to 1 and not 7.
			Assert.Equal(1, turn.getDayTurn(0));

			var settings = new GameSettingManager();
			settings.setZeroTimer();
			settings.setLasttime(120);
			settings.setHasget(true);
			Capture(settings.updateZeroTime);
			Assert.Equal(0, settings.getLasttime());
			Assert.False(settings.getHasget());
		}
		finally { started.SetValue(Game, stamp); }
	}

	[Fact]
	public void GameSettings_FlagsFirstLoginAndDaysAway()
	{
		var settings = new GameSettingManager();
		settings.setFirstGame(true);
		settings.setFirstSetSkinEnd();
		Assert.True(settings.getFirstGame() && settings.isFirstSetSkinEnd());
		Clear(cStr.LastLoginTimer);
		Assert.True(settings.isGeChuDayLogin());
		long now = Helper.getNowTimer();
		Capture(settings.updateLastDays);
		Assert.InRange(settings.getLastlogintimer(), now, now + 2);
		Assert.False(settings.isGeChuDayLogin());
		// 100000 s is about 1.16 days, counted as one day away.
		settings.setLastlogintimer(now - 100000);
		settings.updateLastDays();
		Assert.Equal(1, settings.getLastReturnDay());
	}

	[Fact]
	public void GameSettings_OnlineTimeSumAndDailyReset()
	{
		var settings = new GameSettingManager();
		long now = Helper.getNowTimer();
		Capture(settings.setZeroTimer);
		settings.setHasget(false);
		settings.setLasttime(120);
		settings.setTime(now - 60);
		Capture(settings.savePlaytime);
		// 120 s already saved plus the 60 s since setTime give 180, with two seconds of slack for
		// the clock.
		Assert.InRange(settings.getHasPlaytime(), 180, 182);
		Assert.Equal(settings.getHasPlaytime(), settings.getLasttime());

		settings.setHasget(true); // today's gift taken: the stretch is not counted, the Timer moves on
		settings.setTime(now - 60);
		Capture(settings.savePlaytime);
		Assert.InRange(settings.getLasttime(), 180, 182);
		Assert.InRange(settings.getTimer(), now, now + 2);

		// Moving the saved midnight back a day makes the next savePlaytime treat now as a new day.
		PlayerPrefs.SetString(cStr.Zerotimer, (Helper.getZeroTimerStamp() - 86400) + ""); // a new day
		Capture(settings.savePlaytime);
		Assert.Equal(0, settings.getLasttime());
		Assert.False(settings.getHasget());
		Assert.Equal(Helper.getZeroTimerStamp(), settings.getZerotimer());
	}

	[Fact]
	public void Skills_AutoOpenLevelUpAndTooFewGems()
	{
		Clear("ArtifactData_TenBalls", "ArtifactData_InGemSkins");
		var skills = new OS_ArtifactManage();
		// Reaching 9 does not open the skill, so nothing is saved; 25 opens it at level 0.
		skills.autoOpenSkill(ItemClass.TenBalls, 9);
		Assert.False(PlayerPrefs.HasKey("ArtifactData_TenBalls"));
		skills.autoOpenSkill(ItemClass.TenBalls, 25);
		Assert.Equal("{\"cs\":{\"level\":0,\"active\":true}}", PlayerPrefs.GetString("ArtifactData_TenBalls"));

		Gems = 1000;
		// The Assert runs inside Capture so the game's output is hidden; the first level costs 100
		// gems, the second 200.
		Capture(() => Assert.True(skills.OS_ArtifactData_tenBalls.checkLevelUp(10)));
		Assert.Equal(900, Gems);
		Capture(() => Assert.True(skills.OS_ArtifactData_tenBalls.checkLevelUp(10)));
		Assert.Equal(700, Gems);
		Assert.Equal("{\"cs\":{\"level\":2,\"active\":true}}", PlayerPrefs.GetString("ArtifactData_TenBalls"));

		var loaded = new OS_ArtifactManage();
		Assert.Equal(2, loaded.OS_ArtifactData_tenBalls.getSC().cs.level);
		Gems = 50;
		string screen = Capture(() => Assert.False(loaded.OS_ArtifactData_tenBalls.checkLevelUp(20)));
		// The toast shows the missing gems, and neither the gems nor the level change.
		Assert.Contains("[SDK] toast: Not enough gems to level up: --1", screen);
		Assert.Equal(50, Gems);
		Assert.Equal(2, loaded.OS_ArtifactData_tenBalls.getSC().cs.level);

		// at the top level it pays nothing, though the other skill could rise
		PlayerPrefs.SetString("ArtifactData_TenBalls", "{\"cs\":{\"level\":4,\"active\":true}}");
		var top = new OS_ArtifactManage();
		Gems = 1000;
		// Level 4 is the top here, so checkLevelUp refuses and takes nothing, while the other
		// skill, at level 0, still rises for 100.
		Capture(() => Assert.False(top.OS_ArtifactData_tenBalls.checkLevelUp(10)));
		Assert.Equal(1000, Gems);
		Capture(() => Assert.True(top.OS_ArtifactData_InGemSkins.checkLevelUp(10)));
		Assert.Equal(900, Gems);
		Assert.Equal(1, top.OS_ArtifactData_InGemSkins.getSC().cs.level);
	}

	[Fact]
	public void Arena_ClearingTheLastBuildingWithATierChange()
	{
		Dictionary<int, OS_Building> buildings = OS_ArenaManage.Manage.surviveBuildingDic;
		Assert.NotEmpty(buildings);
		// Each step clears the building with the lowest key; the cap of 20 stops the loop if a
		// clear ever leaves the dictionary as it was.
		for (int i = 0; i < 20 && buildings.Count > 0; i++)
		{
			OS_ArenaManage.Manage.clearingBuildingOnSurviveDic(buildings.Keys.Min());
		}
		Assert.Empty(buildings);
	}

	[Fact]
	public void BlockColours_PerSeriesWithAndWithoutSkin()
	{
		var blocks = new BlockMaterialManager();
		blocks.initMaterial();
		Color main = blocks.OR_strMaterialColor(true, null, TerraceMaterialType.Obstacle);
		Color second = blocks.OR_s_strMaterialColor(false, null, TerraceMaterialType.Obstacle);
		Assert.Equal(new Color(0.98431f, 0.77226f, 0.40118f), main);
		Assert.Equal(new Color(0.40118f, 0.69124f, 0.98431f), second);
		Assert.Equal(blocks.defaultSkinObstacleMaterial.color, main);
		Assert.Equal(blocks.defaultSkinObstacleMaterial_2.color, second);
		Assert.NotEqual(blocks.getBottomSkin_c(true), blocks.OR_strMaterialColor(false, null, TerraceMaterialType.Security));

		var skin = new OS_Skin(new[] { "FF0000", "00FF00", "0000FF", "0000FF" }, new[] { "000000", "FFFFFF", "000000", "0000FF" });
		// With a skin the series flag no longer matters: both series give the same colours.
		foreach (bool series in new[] { true, false })
		{
			Assert.Equal(Color.green, blocks.OR_strMaterialColor(series, skin, TerraceMaterialType.Obstacle));
			Assert.Equal(Color.white, blocks.OR_s_strMaterialColor(series, skin, TerraceMaterialType.Obstacle));
			Assert.Equal(new Color(0f, 0f, 1f), blocks.OR_strMaterialColor_bottom(series, skin));
		}
	}

	static IEnumerator Wait(float seconds, List<string> done, string name)
	{
		yield return new WaitForSeconds(seconds);
		done.Add(name);
	}

	[Fact]
	public void Helpers_CoroutinesCallbackLanguageAndFps()
	{
		var done = new List<string>();
		I2.CoroutineManager.Start(Wait(0.5f, done, "I2"));
		I2.Loc.CoroutineManager.pInstance.StartCoroutine(Wait(0.5f, done, "Loc"));
		// At 0.25 s neither 0.5 s wait has ended; 0.5 s more passes both, and they finish in the
		// order they started.
		Engine.Run(0.25f);
		Assert.Empty(done);
		Engine.Run(0.5f);
		Assert.Equal(new[] { "I2", "Loc" }, done);

		var callback = new I2.Loc.EventCallback { Target = NativeConnect.Connect, MethodName = "closeVibrate" };
		Assert.Equal("[SDK] vibrate off\n", Capture(() => callback.Execute()));
		callback.MethodName = "noSuchMethod";
		// An unknown method name is ignored: nothing is printed and nothing throws.
		Assert.Equal("", Capture(() => callback.Execute()));

		Assert.Equal("EN", LanguageTools.GetUserLanguage());
		Environment.SetEnvironmentVariable("UNITY_LANGUAGE", "ChineseTraditional");
		Assert.Equal("TW", LanguageTools.GetUserLanguage());
		Environment.SetEnvironmentVariable("UNITY_LANGUAGE", "Klingon");
		// A language the game does not know falls back to CN, and the variable is then cleared so
		// other tests see the default EN again.
		Assert.Equal("CN", LanguageTools.GetUserLanguage());
		Environment.SetEnvironmentVariable("UNITY_LANGUAGE", null);

		// Added seconds after start, it counts from then: a steady 60 fps keeps the quality, a 3 s frame drops it.
		int quality = QualitySettings.GetQualityLevel();
		var fps = new GameObject("FPS").AddComponent<ShowFPS>();
		Assert.Equal(60, Application.targetFrameRate);
		Engine.Run(1);
		Assert.Equal(quality, QualitySettings.GetQualityLevel());
		// Time.realtimeSinceStartup is moved on by reflection, so the next frame looks three
		// seconds long.
		typeof(Time).GetProperty(nameof(Time.realtimeSinceStartup)).SetValue(null, Time.realtimeSinceStartup + 3);
		Engine.Run(0.1f);
		Assert.Equal(quality - 1, QualitySettings.GetQualityLevel());
		// Unity's == null is true for a destroyed object: after dropping the quality the counter
		// removes itself.
		Assert.True(fps == null);
		// the first half second already counts: a 1 s frame at once drops it again
		new GameObject("FPS").AddComponent<ShowFPS>();
		typeof(Time).GetProperty(nameof(Time.realtimeSinceStartup)).SetValue(null, Time.realtimeSinceStartup + 1);
		Engine.Run(0.1f);
		Assert.Equal(quality - 2, QualitySettings.GetQualityLevel());
	}

	[Fact]
	public void NativeTools_ToastVibratePayAndRoleInfo()
	{
		string paid = null;
		NativeConnect.Connect.addListener("Pay", answer => paid = answer);
		string screen = Capture(() =>
		{
			NativeConnect.Connect.showToast("hello");
			NativeConnect.Connect.vibrate("50");
			NativeConnect.Connect.callPay("gem_pack");
			NativeConnect.Connect.callReportRoleInfo("role");
			Engine.Run(0.1f);
		});
		Assert.StartsWith("[SDK] toast: hello\n[SDK] vibrate 50\n[SDK] pay gem_pack: False\n[SDK] report role info role\n", screen);
		Assert.Equal("False", paid);
		// Here the Android bridge's static call and field both answer true.
		Assert.True(UnityCallAndroid.CallStaticFunction<bool>("com.AlsaVex.SDK.AdsManager", "getVideo_State", string.Empty));
		Assert.True(UnityCallAndroid.GetStaticVariable<bool>("com.AlsaVex.QiuQiu.BuildConfig", "SDK_CHANGE_ACCOUNT"));
	}

	[Fact]
	public void Tables_StageAndEndlessLayoutsResolveToFloorsWhoseRowsParse()
	{
		DataManage.Manage.initForeverTable();
		DataTable<ArenaLayoutData> layouts = DataManage.Manage.getTable<ArenaLayoutData>();
		Assert.True(layouts.table.Count >= 4);
		// Levels are 1-based, so the loop reaches the last row, which is endless mode's.
		for (int level = 1; level <= layouts.table.Count; level++) // the last row is endless mode's
		{
			ArenaLayoutData layout = layouts.getData(level);
			Assert.Equal(3, layout.color.Split(':').Length);
			int floors = 0;
			foreach (int checkpoint in layout.parameterArray)
			{
				CheckPointData floor = DataManage.Manage.getTable<CheckPointData>().getData(checkpoint);
				// Each checkpoint adds a floor, unless its distribution asks for more: at 2
				// floors, a distribution of 5 makes it 5 and one of 1 makes it 3.
				floors = Math.Max(floors + 1, floor.distribution); // as OS_ArenaManage.saveArenaData fills them
				Assert.InRange(Math.Abs(floor.yInterval), 0, 360);
				foreach (string id in floor.parameter.Split(','))
				{
					int[][] rows = DataManage.Manage.getTable<ParameterData>().getData(int.Parse(id)).TerraceDataAry;
					Assert.Contains(rows, row => row[1] == 1);
					// Every row has five numbers with the first from 1 to 5; the message gives
					// level and id so a bad row can be found.
					Assert.All(rows, row => Assert.True(row.Length == 5 && row[0] >= 1 && row[0] <= 5, level + ":" + id));
				}
			}
			// Endless mode's layout needs at least five floors, each stage layout at least two.
			Assert.True(floors >= (level == layouts.table.Count ? 5 : 2), "floors of " + level);
		}
	}

	[Fact]
	public void SkinDot_FromExactlyThePriceOfAPageWithASkinNotOwned()
	{
		// The dot shows from exactly 100 gems on and goes at 99.
		Gems = 100; // page 1's price
		Assert.True(WindowManage.Manage.isShowPlaint);
		Gems = 99;
		Assert.False(WindowManage.Manage.isShowPlaint);
	}
}
