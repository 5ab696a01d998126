using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Endless mode (energy, invincible phase, game over) and the prize wheel, played from the start.</summary>
public class EndlessTests
{
	const string B = "GameWorld/All/AllBuilding/";
	const string Wheel = "MainCanvas/Window/OS_Turntable(Clone)/";
	const string Result = "MainCanvas/Window/OS_ClearingUI(Clone)/Content/";
	const string Bar = "Content/Progressbar/bar fill=";

	/// <summary>A first run (stage mode) on a fresh save, then a second start: the hall, day-1 gift taken.</summary>
	static List<string> Hall(GameRun run)
	{
		run.Play("wait 2");
		return new List<string> { "wait 2", "click MainCanvas/Window/OS_DailyBonusUI(Clone)/Centre/Content/Day1/Receive", "wait 3" };
	}

	/// <summary>"Endless" in the hall, then the ball falls through the floors 1..passes.</summary>
	static IEnumerable<string> Endless(int passes)
	{
		yield return "click MainCanvas/Hall/HallUI/Endless";
		yield return "wait 3";
		for (int i = 1; i <= passes; i++)
		{
			yield return "hit " + B + i + "/Collider";
			yield return "wait 0.2";
		}
	}

	/// <summary>The verb on every piece of a kind under parent; the host refuses the missing and hidden ones.</summary>
	static IEnumerable<string> Each(string verb, string parent, string kind, int count)
	{
		for (int k = 0; k < 5; k++)
			for (int n = 0; n < count; n++)
				yield return verb + " " + parent + "/OS_" + kind + "_" + k + "(Clone)[" + n + "]/meshCollider";
	}

	/// <summary>The ball lands on floor b's obstacles (the first one counts) and dies.</summary>
	static IEnumerable<string> Die(int b)
	{
		return Each("hit", B + b + "/Annulus", "Obstacle", 6).Append("wait 2");
	}

	/// <summary>With a streak the ball smashes floor b's safe piece, bounces and leaves the falling piece.</summary>
	static IEnumerable<string> Smash(int b)
	{
		return Each("hit", B + b + "/Annulus", "Security", 6).Append("wait 0.2").Concat(Each("leave", "GameWorld/All/TerraceCemetery", "Security", 10));
	}

	static string[] Shows(string output)
	{
		return output.Split("> show").Skip(1).ToArray();
	}

	static int Gems(string show)
	{
		return int.Parse(Regex.Match(show, "Gem/Text \"(\\d+)\"").Groups[1].Value);
	}

	static int[] Slices(string show)
	{
		return Regex.Matches(show, "Centre/Content/Item[^/]*/Text \"(\\d+)\"").Select(m => int.Parse(m.Groups[1].Value)).ToArray();
	}

	[Fact]
	public void Endless_EnergyFillsToInvincible_DeathOpensWheel_ThenResult()
	{
		using (var run = new GameRun())
		{
			run.Env["ADS_VIDEO_LOADED"] = "0";
			var cmds = Hall(run);
			cmds.AddRange(Endless(19));
			cmds.AddRange(new[] { "show", "hit " + B + "20/Collider", "wait 1" });
			cmds.AddRange(Each("hit", B + "21/Annulus", "Obstacle", 6));
			cmds.AddRange(new[] { "wait 0.2", "show", "wait 3", "show" });
			cmds.AddRange(Smash(22).Concat(Die(23)));
			cmds.AddRange(new[] { "show", "wait 10", "show", "click " + Wheel + "Btns/Next", "wait 4", "show" });
			string[] s = Shows(run.Play(cmds.ToArray()));
			// 19 passes: the bar is 19/20 full, the score 10+20+...+190.
			Assert.Contains(Bar + "0.95", s[0]);
			Assert.Contains("CurrentScore \"1900\"", s[0]);
			// The 20th pass fills it: invincible, an obstacle is smashed (+210) while the bar drains.
			Assert.Contains("CurrentScore \"2310\"", s[1]);
			Assert.Matches(Bar + "0\\.[1-9]", s[1]);
			Assert.DoesNotContain("OS_RiseAgainUI", s[1]);
			// Back to normal, the floors go on past the table's ten.
			Assert.Contains(Bar + "0.00", s[2]);
			Assert.Contains(B + "24/Collider", s[2]);
			// Killed by an obstacle: the first death of the day spins the wheel, then Next pays a slice.
			Assert.Contains(Wheel + "Centre/Content/Item/Text", s[3]);
			Assert.Contains(Wheel + "Btns/Next [button]", s[4]);
			Assert.DoesNotContain("Btns/Reward", s[4]);
			Assert.Contains(Gems(s[5]) - Gems(s[4]), Slices(s[4]));
			// The smash of floor 22 on a streak of 21 scores 210 and 19 gems.
			Assert.Contains(Result + "Param/ThisScore/Score \"2520\"", s[5]);
			Assert.Contains("ThisScore/Best \"New record\"", s[5]);
			Assert.Contains("GainGem/Gem/Text \"+209\"", s[5]);
		}
	}

	[Fact]
	public void PrizeWheel_SpinsToASlice_TripledForVideo_GemsPaid()
	{
		using (var run = new GameRun())
		{
			var cmds = Hall(run);
			cmds.AddRange(Endless(0).Concat(Die(1)));
			cmds.AddRange(new[] { "click MainCanvas/Window/OS_RiseAgainUI(Clone)/CloseBtn", "wait 10", "show",
				"click " + Wheel + "Btns/Reward", "wait 1", "show", "wait 4", "show" });
			string[] s = Shows(run.Play(cmds.ToArray()));
			Assert.Contains(Wheel + "Btns/Reward/Text \"Triple\"", s[0]);
			int[] before = Slices(s[0]), after = Slices(s[1]);
			Assert.Equal(8, before.Length);
			int slice = Enumerable.Range(0, 8).Single(i => before[i] != after[i]);
			Assert.Equal(before[slice] * 3, after[slice]);
			Assert.Equal(Gems(s[0]) + after[slice], Gems(s[2]));
			Assert.DoesNotContain(Wheel, s[2]);
			Assert.Contains(Result + "Param/ThisScore/Score \"0\"", s[2]);
		}
	}

	[Fact]
	public void PrizeWheelRule_FirstDeathOfDay_DayRecordOnce_Over1000()
	{
		using (var run = new GameRun())
		{
			run.Env["ADS_VIDEO_LOADED"] = "0";
			var cmds = Hall(run);
			string[] next = { "show", "wait 10", "click " + Wheel + "Btns/Next", "wait 4", "click " + Result + "Btns/1", "wait 2" };
			cmds.AddRange(Endless(0).Concat(Die(1)).Concat(next));                 // 0: first death today
			cmds.AddRange(Endless(0).Concat(Die(1)).Concat(next));                 // 0: not above the last
			cmds.AddRange(Endless(1).Concat(Die(2)).Concat(next));                 // 10: above the last, today's record
			cmds.AddRange(Endless(2).Concat(Die(3)).Concat(next));                 // 30: above again, record already paid
			cmds.AddRange(Endless(14).Concat(Smash(15)).Concat(Die(16)).Concat(next)); // 1190: over 1000
			string output = run.Play(cmds.ToArray());
			string[] s = Shows(output);
			bool[] wheel = s.Select(x => x.Contains(Wheel + "Centre")).ToArray();
			Assert.Equal(new[] { true, false, true, false, true }, wheel);
			Assert.Contains("ThisScore/Score \"0\"", s[1]);
			Assert.Contains("ThisScore/Score \"30\"", s[3]);
			Assert.Matches("EndlessLevelTime#\\d+#1190", output);
		}
	}

	[Fact]
	public void Energy_EachEndlessPassIsOneTwentieth_KeptOverABounce()
	{
		using (var run = new GameRun())
		{
			run.Env["ADS_VIDEO_LOADED"] = "0";
			var cmds = Hall(run);
			cmds.AddRange(Endless(2));
			cmds.AddRange(Each("hit", B + "3/Annulus", "Security", 6).Append("wait 0.2"));
			cmds.AddRange(Each("leave", B + "3/Annulus", "Security", 6));
			cmds.AddRange(new[] { "show", "hit " + B + "3/Collider", "wait 0.2", "show" });
			string[] s = Shows(run.Play(cmds.ToArray()));
			Assert.Contains(Bar + "0.10", s[0]);
			Assert.Contains(Bar + "0.15", s[1]);
			Assert.Contains("CurrentScore \"40\"", s[1]);
		}
	}
}
