/*
 * Tests of the result screen and the task award window, driven through scripted runs on seed 1.
 * Run builds each GameRun and can seed the prefs file with a stored AllData value before play
 * starts. Shows plays the Die script followed by extra commands and splits the output at each ">
 * show" marker, so index 0 holds what was printed before the first show and index k the kth
 * snapshot. The asserts then look for full UI paths with their printed text, buttons and log lines
 * in the right snapshot.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The result screen (OS_ClearingUI) and the task award window (OS_TaskAwardUI).</summary>
public class ResultTests
{
	/// <summary>
	/// R and T are full paths under the window root, so they match the paths that show prints.
	/// </summary>
	const string W = "MainCanvas/Window/", R = W + "OS_ClearingUI(Clone)/Content/", T = W + "OS_TaskAwardUI(Clone)/";
	/// <summary>
	/// Floor2 is a whole command prefix, "hit" included, not a bare path.
	/// </summary>
	const string Floor2 = "hit GameWorld/All/AllBuilding/2/Annulus/";

	/// <summary>Passes floor 1, dies on floor 2 and closes the revive window (seed 1's tower).</summary>
	static readonly string[] Die = { "wait 2", "hit GameWorld/All/AllBuilding/1/Collider", "wait 0.5",
		Floor2 + "OS_Obstacle_1(Clone)/meshCollider", "wait 2", "click " + W + "OS_RiseAgainUI(Clone)/CloseBtn", "wait 1" };

	/// <summary>A run on seed 1; a save gives the stored progress ("key#value," as OS_User keeps it).</summary>
	static GameRun Run(string save = null)
	{
		GameRun run = new GameRun();
		// The hit and click paths in these scripts are written for seed 1's tower.
		run.Env["UNITY_SEED"] = "1";
		if (save != null)
		{
			// The save becomes the AllData value in a single tab-separated prefs line, written
			// before Play so the run starts from that progress.
			File.WriteAllText(run.Prefs, "s\tAllData\t" + save + "\n");
		}
		return run;
	}

	static string[] Shows(GameRun run, params string[] more)
	{
		// With Die followed by three shows, the split gives four pieces: s[0] holds the death and
		// revive output, and s[1] to s[3] the snapshots.
		return run.Play(Die.Concat(more).ToArray()).Split("> show");
	}

	[Fact]
	public void FirstRunDeathShowsScoreRecordAndTaskThenRestartPlaysAgain()
	{
		using (GameRun run = Run())
		{
			// The shows come after the first death, after closing the task award (20 gems paid),
			// after Restart, and after the second death.
			string[] s = Shows(run, "show", "click " + T + "BackBtn", "wait 2", "show", "click " + R + "Btns/Restart", "wait 2", "show",
				"hit GameWorld/All/AllBuilding/1/Annulus/OS_Obstacle_1(Clone)/meshCollider", "wait 2", "click " + W + "OS_RiseAgainUI(Clone)/CloseBtn", "wait 1", "show");
			Assert.Contains(R + "Param/ThisScore/Score \"1\"", s[1]);
			Assert.Contains(R + "Param/ThisScore/Best \"New record\"", s[1]);
			Assert.Contains(R + "Param/GainGem/Gem/Text \"+0\"", s[1]);
			Assert.Contains(R + "Percentage/Task/Text \"1/1\"", s[1]);
			Assert.Contains(T + "Award/Text \"20\"", s[1]);
			Assert.Contains("Gem/Text \"20\"", s[2]);
			Assert.DoesNotContain("OS_TaskAwardUI", s[2]);
			Assert.Contains("CurrentScore \"0\"", s[3]);
			Assert.Contains("BestScore/Text \"1\"", s[3]);
			Assert.DoesNotContain("OS_ClearingUI", s[3]);
			// the second death: no record, the best is shown, task 2 starts from 0
			Assert.Contains(R + "Param/ThisScore/Score \"0\"", s[4]);
			Assert.Contains(R + "Param/MaxScore/MaxScore/Max/Text \"1\"", s[4]);
			Assert.DoesNotContain("Best \"New record\"", s[4]);
			// The Chalenge value colours the current task number (2) out of 7 tasks.
			Assert.Contains(R + "Percentage/Task/Chalenge/Value \"<color=#6664B3FF>2</color>/7\"", s[4]);
			Assert.Contains(R + "Percentage/Task/Text \"0/10\"", s[4]);
		}
	}

	[Theory]
	[InlineData("_taskId#3,", "1/2")]
	[InlineData("_taskId#4,SinglePassMaxNum#2,", "2/3")]
	[InlineData("_taskId#5,EndlessScore#120,", "120/300")]
	[InlineData("_taskId#7,skins#3001+3005,", "2/3")]
	public void TaskPanelShowsTheCounterOfItsTaskType(string save, string shown)
	{
		// Each save sets the task id and the counter that task reads, for example
		// SinglePassMaxNum#2 for task 4 shows "2/3".
		using (GameRun run = Run(save))
		{
			string s = Shows(run, "show")[1];
			Assert.Contains(R + "Percentage/Task/Text \"" + shown + "\"", s);
			// None of these counters reaches its goal, so no award window opens.
			Assert.DoesNotContain("OS_TaskAwardUI", s);
		}
	}

	[Fact]
	public void ADoneTaskOpensItsAwardAndAfterTheLastThePanelHides()
	{
		// Die's fourth command is the hit on floor 2, so Continue revives instead of closing,
		// which completes task 6.
		using (GameRun run = Run("_taskId#6,"))
		{
			// revive once (task 6), then die again
			string s = run.Play(Die[0], Die[1], Die[2], Die[3], "wait 2", "click " + W + "OS_RiseAgainUI(Clone)/Continue", "wait 1",
				Floor2 + "OS_Obstacle_0(Clone)/meshCollider", "wait 2", "show");
			Assert.Contains(T + "Task/Image/Text \"1/1\"", s);
			Assert.Contains(T + "Award/Text \"50\"", s);
			Assert.Contains(R + "Percentage/Task/Chalenge/Value \"<color=#6664B3FF>6</color>/7\"", s);
		}
		// Task 8 comes after the last task, so the task panel is gone from the result.
		using (GameRun run = Run("_taskId#8,"))
		{
			string s = Shows(run, "show")[1];
			Assert.Contains(R + "Param/ThisScore/Score", s);
			Assert.DoesNotContain("Percentage/Task", s);
		}
	}

	[Fact]
	public void TaskAwardDoublesForAWatchedVideoOnlyAndWithoutAVideoThereIsNoGift()
	{
		// Each tuple lists video loaded, video watched and gems expected; only a loaded and
		// watched video doubles 20 to 40.
		foreach (var (loaded, watched, paid) in new[] { ("1", "1", "40"), ("1", "0", "20"), ("0", "1", "20") })
		{
			using (GameRun run = Run())
			{
				run.Env["ADS_VIDEO_LOADED"] = loaded;
				run.Env["ADS_VIDEO_WATCHED"] = watched;
				// Without a loaded video the double button is absent, so the award is closed with
				// BackBtn.
				string[] s = Shows(run, "show", "click " + T + (loaded == "1" ? "DoubleBtn/DoubleObj" : "BackBtn"), "wait 3", "show");
				Assert.Contains(T + "Award/Text \"20\"", s[1]);
				Assert.Equal(loaded == "1", s[1].Contains(T + "DoubleBtn/DoubleObj [button]"));
				Assert.Equal(loaded == "1", s[1].Contains(R + "OnlinePackage [button]"));
				Assert.Contains("Gem/Text \"" + paid + "\"", s[2]);
				Assert.DoesNotContain("OS_TaskAwardUI", s[2]);
			}
		}
	}

	[Fact]
	public void PackageCountsDownFromTheWallClockThenPaysTheGiftShownForAVideo()
	{
		using (GameRun run = Run())
		{
			// The 3 s sleep replaces Die's first wait, and Die.Skip(1) drops that wait so the
			// login time is what the countdown measures.
			string o = run.Play(new[] { "wait 2", "sleep 3" }.Concat(Die.Skip(1)).Concat(new[] { "show", "click " + T + "BackBtn", "click " + R + "OnlinePackage", "wait 6", "show",
				"click " + R + "OnlinePackage", "wait 3", "show" }).ToArray());
			string[] s = o.Split("> show");
			// 10 s of package 1 less the 3 s slept after the login: a tap during the countdown does not reach the gift
			Assert.Matches(Regex.Escape(R) + "OnlinePackage/Text \"00:00:0[0-5]\"", s[1]);
			Assert.Contains("[Host] OnlinePackage has no button to tap", s[1]);
			// The gift shown on the package is random, so it is read from s[2] and checked against
			// 10 to 20.
			int gift = int.Parse(Regex.Match(s[2], "OnlinePackage/gift/gem \"\\+(\\d+)\"").Groups[1].Value);
			Assert.InRange(gift, 10, 20);
			// Gems are the task's 20 plus the gift, for example 20 + 15 shows "35".
			Assert.Contains("Gem/Text \"" + (20 + gift) + "\"", s[3]);
			Assert.DoesNotContain("OnlinePackage/gift/gem", s[3]);
			Assert.Matches(Regex.Escape(R) + "OnlinePackage/Text \"00:00:0\\d\"", s[3]);
		}
	}

	[Fact]
	public void EndlessResultShowsTheGemsWonAndTheObstaclesPassed()
	{
		using (GameRun run = Run())
		{
			// The first Play reaches the result and closes the task award; the second Play
			// continues from that state.
			run.Play(Die.Append("click " + T + "BackBtn").ToArray());
			string b = "GameWorld/All/AllBuilding/";
			string s = run.Play("wait 2", "click " + W + "OS_DailyBonusUI(Clone)/Centre/Content/Day1/Receive", "wait 2",
				"click MainCanvas/Hall/HallUI/Endless", "wait 2", "hit " + b + "1/Collider", "wait 0.3", "hit " + b + "2/Collider", "wait 0.3",
				"hit " + b + "3/Collider", "wait 0.3", "hit " + b + "4/Annulus/OS_Security_1(Clone)/meshCollider",
				"leave GameWorld/All/TerraceCemetery/OS_Security_1(Clone)/meshCollider", "wait 0.5", "hit " + b + "5/Annulus/OS_Obstacle_4(Clone)/meshCollider",
				"wait 2", "click " + W + "OS_RiseAgainUI(Clone)/CloseBtn", "wait 6", "click " + W + "OS_Turntable(Clone)/Btns/Next", "wait 2", "show");
			// Only the text after the last show is kept, so output from earlier results cannot
			// match.
			s = s.Substring(s.LastIndexOf("> show"));
			// 10 + 20 + 30, and the smash of floor 4 on a streak of 3: 30 more, a gem and an obstacle
			Assert.Contains(R + "Param/ThisScore/Score \"90\"", s);
			Assert.Contains(R + "Param/ThisScore/Best \"New record\"", s);
			Assert.Contains(R + "Param/GainGem/Gem/Text \"+2\"", s);
			Assert.Contains(R + "Percentage/Task/Text \"4/10\"", s);
		}
	}

	[Fact]
	public void ResultButtonsOpenStoreSettingsAndHallAndTheNoAdsButtonStaysHidden()
	{
		// Each pair is a result button index and the window it opens; that window's BackBtn must
		// return to the result.
		foreach (string[] b in new[] { new[] { "0", "OS_StoreUI" }, new[] { "2", "OS_SetingUI" } })
		{
			using (GameRun run = Run())
			{
				string[] s = Shows(run, "click " + T + "BackBtn", "wait 1", "click " + R + "Btns/" + b[0], "wait 2", "show",
					"click " + W + b[1] + "(Clone)/BackBtn", "wait 2", "show");
				Assert.Contains(W + b[1] + "(Clone)/BackBtn [button]", s[1]);
				Assert.DoesNotContain("OS_ClearingUI", s[1]);
				Assert.Contains(R + "Btns/Restart [button]", s[2]);
			}
		}
		using (GameRun run = Run())
		{
			string[] s = Shows(run, "click " + T + "BackBtn", "wait 1", "click " + R + "Btns/NoADS", "click " + R + "Btns/1", "wait 2",
				"click " + W + "OS_DailyBonusUI(Clone)/Centre/Content/Day1/Receive", "wait 2", "show");
			// The NoADS click fails before any show, so its message lands in s[0].
			Assert.Contains("Btns/NoADS is not active", s[0]);
			// Btns/1 goes to the hall, and the hall shows the stage best of 1 once the daily bonus
			// is received.
			Assert.Contains("MainCanvas/Hall/HallUI/MaxScore/StageScore/score \"1\"", s[1]);
			Assert.DoesNotContain("OS_ClearingUI", s[1]);
		}
	}
}
