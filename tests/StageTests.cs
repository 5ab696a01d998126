using System.Linq;
using Xunit;

/// <summary>Stage mode from the first start, and death and revive (seed 7's towers).</summary>
public class StageTests
{
	const string B = "GameWorld/All/AllBuilding/", W = "MainCanvas/Window/", Rise = W + "OS_RiseAgainUI(Clone)/";
	const string Content = "MainCanvas/Battle/Main/Content/", Affie = "MainCanvas/Affie/OS_Affiche(Clone)";

	static string Pass(int floor) { return "hit " + B + floor + "/Collider"; }

	static string Hit(int floor, string piece) { return "hit " + B + floor + "/Annulus/" + piece + "/meshCollider"; }

	/// <summary>Level 1: a bounce on floor 1, passes 1 to 3, a smash of floor 4, the bottom floor 5, then the prize wheel's Next.</summary>
	static readonly string[] Level1 = { "wait 2", "show", Hit(1, "OS_Security_0(Clone)"), Pass(1), "leave " + B + "1/Annulus/OS_Security_0(Clone)/meshCollider",
		Pass(1), Pass(2), Pass(3), "show", "drag 200 MainCanvas/Battle/DragArea", Hit(4, "OS_Obstacle_1(Clone)"), "show",
		"leave GameWorld/All/TerraceCemetery/OS_Obstacle_1(Clone)/meshCollider", Hit(5, "OS_Security_3(Clone)"), "wait 2", "show",
		"wait 8", "show", "click " + W + "OS_Turntable(Clone)/Btns/Next", "wait 4", "show" };

	/// <summary>A pass of floor 1, a death on floor 2, then the revive window (a first run offers it).</summary>
	static readonly string[] Death = { "wait 2", Pass(1), "wait 0.3", Hit(2, "OS_Obstacle_0(Clone)"), "wait 1.5", "show" };

	static string[] Shows(GameRun run, params string[][] parts)
	{
		return run.Play(parts.SelectMany(p => p).ToArray()).Split("> show");
	}

	[Fact]
	public void StageFirstStartPassesSmashesPromotesThroughWheelAndSkinDropThenDiesToResult()
	{
		using (GameRun run = new GameRun())
		{
			string[] s = Shows(run, Level1, new[] { Pass(1), Pass(2), Pass(3), Hit(4, "OS_Security_2(Clone)"),
				"leave GameWorld/All/TerraceCemetery/OS_Security_2(Clone)/meshCollider", Pass(5), Hit(6, "OS_Security_3(Clone)"),
				"wait 2", "show", "wait 2", "show", "click " + W + "OS_SkinUnlockUI(Clone)/BackBtn", "wait 3", "show",
				Hit(1, "OS_Obstacle_1(Clone)"), "wait 1.5", "click " + Rise + "CloseBtn", "wait 1", "show" });
			Assert.Contains("MainCanvas/Battle/Main/Guidance/Text \"Drag to turn\"", s[1]);
			// the bounce holds contacts until the ball leaves, so only the later pass of floor 1 counts
			Assert.Contains("[Sound] OS_2001", s[1]);
			Assert.Contains(Content + "CurrentScore \"6\"", s[2]);
			Assert.Contains(Affie + "[2]/Consecutive \"Great!\"", s[2]);
			Assert.DoesNotContain(B + "3/Collider", s[2]);
			// 3 of the 4 floors above the bottom: the bar and the guide
			Assert.Contains(Content + "Progressbar/bar fill=0.75", s[2]);
			Assert.Contains("Guidance", s[2]);
			Assert.DoesNotContain("[Host]", s[2]);
			// the streak smashes floor 4 and scores it: its pieces fall into the cemetery
			Assert.Contains(Content + "CurrentScore \"9\"", s[3]);
			Assert.Contains(Affie + "[3]/Score \"+3\"", s[3]);
			Assert.DoesNotContain("Guidance", s[3]);
			Assert.Contains("GameWorld/All/TerraceCemetery/OS_Obstacle_1(Clone)/meshCollider", s[3]);
			Assert.DoesNotContain(B + "4/", s[3]);
			Assert.Contains("[Sound] OS_3004", s[3]);
			Assert.Contains(W + "OS_PromotedUI(Clone)/Text \"Level 1 passed!\"", s[4]);
			Assert.Contains(W + "OS_Turntable(Clone)/Btns/Next [button]", s[5]);
			Assert.Contains(Content + "Level/Text \"2\"", s[6]);
			Assert.Contains(B + "5/Collider", s[6]);
			Assert.DoesNotContain("OS_Turntable", s[6]);
			Assert.Contains(W + "OS_PromotedUI(Clone)/Text \"Level 2 passed!\"", s[7]);
			Assert.Contains(W + "OS_SkinUnlockUI(Clone)/nextGet \"Pass level 4\\nfor the next skin\"", s[8]);
			Assert.DoesNotContain("OS_Turntable", s[8]);
			Assert.Contains(Content + "Level/Text \"3\"", s[9]);
			Assert.Contains(Content + "CurrentScore \"29\"", s[9]);
			Assert.Contains(W + "OS_ClearingUI(Clone)/Content/Param/ThisScore/Score \"29\"", s[10]);
			Assert.Contains(W + "OS_ClearingUI(Clone)/Content/Param/GainGem/Gem/Text \"+4\"", s[10]);
		}
		using (GameRun run = new GameRun())
		{
			// level 1's wheel closes through an interstitial; after a death on level 2, the endless game over's
			// interstitial leaves the prize wheel up and enters no arena behind it
			run.Env["ADS_VIDEO_LOADED"] = "0";
			string[] e = Shows(run, Level1, new[] { Hit(1, "OS_Obstacle_1(Clone)"), "wait 2", "click " + W + "OS_TaskAwardUI(Clone)/BackBtn",
				"wait 3", "click " + W + "OS_ClearingUI(Clone)/Content/Btns/1", "wait 2", "click " + W + "OS_DailyBonusUI(Clone)/Centre/Content/Day1/Receive",
				"wait 3", "click MainCanvas/Hall/HallUI/Endless", "wait 3", Hit(1, "OS_Obstacle_0(Clone)"), "wait 10", "show" });
			Assert.Contains("[Ads] interstitial shown and closed", e[6]);
			Assert.Contains(W + "OS_Turntable(Clone)/Btns/Next [button]", e[7]);
			Assert.DoesNotContain("MainCanvas/Battle/Main", e[7]);
			// a second start opens the hall; Stage plays the saved level
			string[] s = Shows(run, new[] { "wait 2", "click MainCanvas/Hall/HallUI/Stage", "wait 3", "show" });
			Assert.Contains(Content + "Level/Text \"2\"", s[1]);
		}
	}

	[Fact]
	public void ScoreIsStreakTimesLevelWithGreatAndPerfect()
	{
		using (GameRun run = new GameRun())
		{
			string[] s = Shows(run, Level1, new[] { Pass(1), Pass(2), Pass(3), Pass(4), Pass(5), "show" });
			// level 1: 1 + 2 + 3 and the smash's 3; level 2: 2 + 4 + 6 + 8 + 10
			Assert.Contains(Content + "CurrentScore \"39\"", s[7]);
			Assert.Contains(Affie + "/Score \"+2\"", s[7]);
			Assert.DoesNotContain(Affie + "/Consecutive", s[7]);
			Assert.Contains(Affie + "[1]/Score \"+4\"", s[7]);
			Assert.Contains(Affie + "[1]/Consecutive \"Great!\"", s[7]);
			Assert.Contains(Affie + "[3]/Consecutive \"Great!\"", s[7]);
			Assert.Contains(Affie + "[4]/Score \"+10\"", s[7]);
			Assert.Contains(Affie + "[4]/Consecutive \"Perfect!\"", s[7]);
		}
	}

	[Fact]
	public void DeathOffersReviveAndAWatchedVideoContinuesOnTheSameFloor()
	{
		using (GameRun run = new GameRun())
		{
			string[] s = Shows(run, Death, new[] { "click " + Rise + "Continue", "wait 0.1", "show" });
			Assert.Contains(Rise + "Score \"1\"", s[1]);
			Assert.Contains(Rise + "content/Progressbar/completed/Text \"25%\"", s[1]);
			Assert.Contains(Rise + "Continue [button]", s[1]);
			Assert.Contains("[Ads] rewarded video watched to the end", s[1]);
			Assert.DoesNotContain("OS_RiseAgainUI", s[2]);
			Assert.Contains(B + "2/Collider collider #PassCollider y=-11.01", s[2]);
			Assert.Contains("ball y=-11.00", s[2]);
			Assert.Contains(Content + "CurrentScore \"1\"", s[2]);
			Assert.Contains(Content + "Progressbar/bar fill=0.25", s[2]);
		}
	}

	[Fact]
	public void ReviveRuleFirstRunOrLowScoreAndAtMostTwoPerGame()
	{
		using (GameRun run = new GameRun())
		{
			string[] s = Shows(run, Death, new[] { "click " + Rise + "Continue", "wait 0.5", Pass(2), "wait 0.3", Hit(3, "OS_Obstacle_4(Clone)"),
				"wait 1.5", "show", "click " + W + "OS_TaskAwardUI(Clone)/BackBtn", "wait 1",
				"click " + W + "OS_ClearingUI(Clone)/Content/Btns/Restart", "wait 3",
				Hit(1, "OS_Obstacle_1(Clone)"), "wait 1.5", "show", "click " + Rise + "Continue", "wait 0.5",
				Hit(1, "OS_Obstacle_0(Clone)"), "wait 1.5", "show", "click " + Rise + "Continue", "wait 0.5",
				Hit(1, "OS_Obstacle_1(Clone)"), "wait 1.5", "show" });
			Assert.Contains(Rise + "Continue [button]", s[1]);
			// after a revive a score of 2, not under 75% of the best 0, goes straight to the result
			Assert.DoesNotContain("OS_RiseAgainUI", s[2]);
			Assert.Contains("OS_ClearingUI(Clone)/Content/Param/ThisScore/Score \"2\"", s[2]);
			// the next game: 0 is under 75% of the best 2, so twice a revive ...
			Assert.Contains(Rise + "MaxScore/Text \"2\"", s[3]);
			Assert.Contains(Rise + "Continue [button]", s[4]);
			// ... and the third death of the game goes to the result
			Assert.DoesNotContain("OS_RiseAgainUI", s[5]);
			Assert.Contains("OS_ClearingUI(Clone)/Content/Param/ThisScore/Score \"0\"", s[5]);
		}
	}

	[Theory]
	[InlineData("ADS_VIDEO_LOADED")]
	[InlineData("ADS_VIDEO_WATCHED")]
	[InlineData(null)]
	public void ReviveWithoutAWatchedVideoOrTimedOutGoesToResult(string setting)
	{
		using (GameRun run = new GameRun())
		{
			if (setting != null)
			{
				run.Env[setting] = "0";
			}
			// a video not loaded or closed early, or the 10 s countdown left to run out
			string[] s = Shows(run, Death, new[] { setting == null ? "wait 10" : "click " + Rise + "Continue", "wait 1", "show" });
			Assert.Equal(setting == "ADS_VIDEO_LOADED", !s[1].Contains(Rise + "Continue [button]"));
			Assert.DoesNotContain("OS_RiseAgainUI", s[2]);
			Assert.Contains(W + "OS_ClearingUI(Clone)/Content/Param/ThisScore/Score \"1\"", s[2]);
			Assert.Contains(W + "OS_ClearingUI(Clone)/Content/Btns/Restart [button]", s[2]);
		}
	}
}
