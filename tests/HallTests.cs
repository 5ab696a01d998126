using System;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>Start and sign-in, the daily sign-in, gems, saving on leaving.</summary>
public class HallTests
{
	const string Daily = "MainCanvas/Window/OS_DailyBonusUI(Clone)/Centre/";
	const string Hall = "MainCanvas/Hall/HallUI/";
	const string Gem = "MainCanvas/OS_GemManage(Clone)/Gem/Text ";

	static string Claim(int day) => "click " + Daily + "Content/Day" + day + "/Receive";

	/// <summary>Hits on the obstacles a floor may have; the first that is there kills the ball.</summary>
	static string[] Die(int floor) => Enumerable.Range(0, 5)
		.Select(i => "hit GameWorld/All/AllBuilding/" + floor + "/Annulus/OS_Obstacle_" + i + "(Clone)/meshCollider").ToArray();

	static string[] Cmds(params object[] parts) => parts.SelectMany(p => p as string[] ?? new[] { (string)p }).ToArray();

	/// <summary>A saved progress as a returning player has it (the game's own AllData record).</summary>
	static void Save(GameRun run, string data) => File.WriteAllText(run.Prefs, "s\tSetLanguage\ttrue\ns\tAllData\t" + data + "\n");

	[Fact]
	public void Start_FirstRunPlaysStageWithGuide_LaterRunOpensHall()
	{
		using (var run = new GameRun())
		{
			string first = run.Play("wait 2", "show");
			Assert.Contains("[SDK] login", first);
			Assert.Contains("MainCanvas/Battle/Main/Guidance/Text \"Drag to turn\"", first);
			Assert.Contains("Main/Content/Level/Text \"1\"", first);
			Assert.DoesNotContain(Hall + "Stage", first);

			string later = run.Play("wait 2", Claim(1), "wait 4", "show");
			Assert.DoesNotContain("Guidance", later);
			Assert.Contains(Hall + "MaxScore/StageScore/score \"0\"", later);
			Assert.Contains(Hall + "MaxScore/EndlessScore/score \"0\"", later);
			Assert.Contains(Hall + "Stage [button]", later);
			Assert.Contains(Hall + "btns/1/sign [button]", later);
		}
	}

	[Fact]
	public void Start_LanguageFollowsTheSystemOnTheFirstRunAndIsKept()
	{
		string[] streak = { "hit GameWorld/All/AllBuilding/1/Collider", "wait 0.1", "hit GameWorld/All/AllBuilding/2/Collider", "wait 0.1", "show" };
		foreach (var lang in new[] { ("English", "\"Great!\""), ("ChineseSimplified", "\"很棒！\"") })
		{
			using (var run = new GameRun())
			{
				run.Env["UNITY_LANGUAGE"] = lang.Item1;
				Assert.Contains("Consecutive " + lang.Item2, run.Play(Cmds("wait 2", streak)));
				if (lang.Item1 == "ChineseSimplified")
				{
					run.Env["UNITY_LANGUAGE"] = "English";
					string later = run.Play(Cmds("wait 2", Claim(1), "wait 4", "click " + Hall + "Stage", "wait 3", streak));
					Assert.Contains("Consecutive " + lang.Item2, later);
				}
			}
		}
	}

	[Fact]
	public void DailySignIn_DayOneOpensByItself_Claim_Countdown_NextDay()
	{
		using (var run = new GameRun())
		{
			run.Play("wait 2");
			string open = run.Play("wait 2", "show", Claim(1), "wait 0.5", "show");
			string[] parts = open.Split("> show");
			Assert.Contains(Daily + "Content/Day1/Receive [button]", parts[1]);
			Assert.Contains(Daily + "RemainingTime/Text (1)/Text \"00:00:00\"", parts[1]);
			Assert.DoesNotContain(Daily + "backBtn", parts[1]);
			Assert.DoesNotContain(Hall, parts[1]);
			Assert.Contains(Daily + "Content/Day1/Received/Text \"Received\"", parts[2]);
			Assert.Contains(Daily + "RemainingTime/Text (1)/Text \"00:00:14\"", parts[2]);

			// A restart mid-countdown opens the hall; the countdown goes on from the saved time.
			string next = run.Play("wait 1", "show", "click " + Hall + "btns/1/sign", "wait 2", "show",
				"click " + Daily + "backBtn", "wait 14", "show", Claim(2), "wait 4", "show");
			parts = next.Split("> show");
			Assert.Contains(Hall + "btns/1/sign [button]", parts[1]);
			Assert.DoesNotContain(Daily, parts[1]);
			Assert.Matches("RemainingTime/Text \\(1\\)/Text \"00:00:(0[1-9]|1[0-3])\"", parts[2]);
			Assert.Contains(Daily + "backBtn [button]", parts[2]);
			// day 2 is next: neither claimable nor received during the countdown
			Assert.DoesNotContain(Daily + "Content/Day2/Rec", parts[2]);
			Assert.Contains(Daily + "Content/Day2/Receive [button]", parts[3]);
			Assert.DoesNotContain(Daily + "backBtn", parts[3]);
			Assert.Contains(Gem + "\"50\"", parts[4]);
		}
	}

	[Fact]
	public void DailySignIn_SignedInAgainMidCountdownRunsOneCountdown()
	{
		using (var run = new GameRun())
		{
			run.Play("wait 2");
			// day 2's countdown runs; switching account signs in again and starts it anew, which replaces it
			string end = run.Play("wait 2", Claim(1), "wait 4", "click " + Hall + "Seting/Seting", "wait 1",
				"click MainCanvas/Window/OS_SetingUI(Clone)/Account/Switch", "wait 11", Claim(2), "wait 6", Claim(3), "wait 4", "show");
			// the old one does not open day 3 a few seconds after day 2
			Assert.DoesNotContain(Gem + "\"90\"", end);
			Assert.Contains(Daily + "Content/Day2/Receive [button]", end);
			Assert.Contains(Gem + "\"20\"", end);
		}
	}

	[Fact]
	public void DailySignIn_SevenDaysSumTheTableAwardsThenTheEntryGoes()
	{
		using (var run = new GameRun())
		{
			run.Play("wait 2");
			int[] waits = { 0, 15, 20, 25, 30, 45, 60 };
			var cmds = Enumerable.Range(1, 7).SelectMany(day => new[] { "wait " + (waits[day - 1] + 1), Claim(day), "wait 4", "show" });
			string[] days = run.Play(Cmds(cmds.ToArray(), "wait 70", "show")).Split("> show");
			int[] totals = { 20, 50, 90, 140, 200, 280, 380 };
			for (int day = 1; day <= 7; day++)
			{
				Assert.Contains(Gem + "\"" + totals[day - 1] + "\"", days[day]);
				// The skin dot: at least the price of a page with a skin not owned (100).
				Assert.Equal(totals[day - 1] >= 100, days[day].Contains(Hall + "btns/0/Skin/OS_plaintObj/Text \"!\""));
				Assert.Equal(day < 7, days[day].Contains(Hall + "btns/1/sign [button]"));
			}
			Assert.DoesNotContain(Daily, days[8]);
			Assert.Contains(Gem + "\"380\"", days[8]);
		}
	}

	[Fact]
	public void Gems_CountUpWithFlyingGemsAndAreSaved()
	{
		using (var run = new GameRun())
		{
			run.Play("wait 2");
			string[] parts = run.Play("wait 2", Claim(1), "wait 0.1", "show", "wait 1.5", "show", "wait 3", "show").Split("> show");
			Assert.Equal(6, parts[1].Split('\n').Count(l => l.Contains("Effect/Gems/FlyGem") && l.EndsWith("\"gem\"")));
			Assert.Contains(Gem + "\"0\"", parts[1]);
			int middle = int.Parse(parts[2].Split(Gem + "\"")[1].Split('"')[0]);
			Assert.InRange(middle, 1, 19);
			Assert.DoesNotContain("FlyGem", parts[3]);
			Assert.Contains(Gem + "\"20\"", parts[3]);
			Assert.Contains(Gem + "\"20\"", run.Play("wait 1", "show"));
		}
	}

	[Fact]
	public void NewDay_ResetsTheDailyFlagsOnce()
	{
		foreach (bool yesterday in new[] { true, false })
		{
			using (var run = new GameRun())
			{
				// the last start late yesterday, less than 24 hours ago
				string login = (yesterday ? DateTime.Today.AddSeconds(-1) : DateTime.Now).ToString();
				Save(run, "UserLanguage#EN,firstLogin#1000,_dailyBonusId#8,_gameIntervalNum#0,_packageId#6,_firstDieForEveryDay#1000,loginTime#"
					+ login + ",PackageTime#" + login + ",");
				string end = run.Play(Cmds("wait 1", "click " + Hall + "Stage", "wait 3", Die(1), "wait 2", "show"));
				Assert.Contains("OS_ClearingUI(Clone)/Content/Param/ThisScore/Score \"0\"", end);
				// Today's online packages start again at the first one on a new day.
				Assert.Equal(yesterday, end.Contains("OS_ClearingUI(Clone)/Content/OnlinePackage/gift/gem \"+"));
				// The first endless death of a new day spins the prize wheel; a later start the same day resets nothing.
				bool[] wheel = new[] { 2, 3 }.Select(start => run.Play(Cmds("wait 1", "click " + Hall + "Endless", "wait 3", Die(1), "wait 2", "show"))
					.Contains("OS_Turntable(Clone)/Centre")).ToArray();
				Assert.Equal(new[] { yesterday, false }, wheel);
			}
		}
	}

	[Fact]
	public void Leaving_FocusLossAndQuitSaveTheProgress()
	{
		using (var run = new GameRun())
		{
			run.Env["ADS_VIDEO_LOADED"] = "0";
			string first = run.Play(Cmds("wait 2", "hit GameWorld/All/AllBuilding/1/Collider", "wait 0.5", Die(2), "wait 2", "show",
				"focus off", "click MainCanvas/Window/OS_ClearingUI(Clone)/Content/Btns/2", "wait 1",
				"click MainCanvas/Window/OS_SetingUI(Clone)/Account/Quit", "wait 1", "show"));
			Assert.Contains("ThisScore/Score \"1\"", first);
			// Quit ends the run: the commands after it are never read.
			Assert.DoesNotContain("> ", first.Split("[SDK] exit")[1]);

			string second = run.Play("wait 2", Claim(1), "wait 4", "show");
			Assert.Contains(Hall + "MaxScore/StageScore/score \"1\"", second);
		}
	}
}
