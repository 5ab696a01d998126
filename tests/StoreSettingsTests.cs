using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The skin store, settings and sound, played from the start on seed 1's tower.</summary>
public class StoreSettingsTests
{
	const string W = "MainCanvas/Window/", S = W + "OS_StoreUI(Clone)/", G = W + "OS_SetingUI(Clone)/";
	const string Page = S + "Scroll View/Viewport/Content/Page/", Tg0 = Page + "Item/Unlock/BallTg";

	/// <summary>First start: passes floor 1, dies on floor 2, closes the revive window: the result screen.</summary>
	static readonly string[] Die = { "wait 2", "hit GameWorld/All/AllBuilding/1/Collider", "wait 0.5",
		"hit GameWorld/All/AllBuilding/2/Annulus/OS_Obstacle_1(Clone)/meshCollider", "wait 2",
		"click " + W + "OS_RiseAgainUI(Clone)/CloseBtn", "wait 1" };

	/// <summary>A second start opens the hall under the daily sign-in of day 1: claim it.</summary>
	const string Claim = "click " + W + "OS_DailyBonusUI(Clone)/Centre/Content/Day1/Receive", Hall = "click MainCanvas/Hall/HallUI/Seting/Seting";

	static GameRun Run()
	{
		GameRun run = new GameRun();
		run.Env["UNITY_SEED"] = "1";
		return run;
	}

	/// <summary>The screens printed by each "show", after the first start's death and the given result button.</summary>
	static string[] FromResult(GameRun run, string button, params string[] more)
	{
		return run.Play(Die.Concat(new[] { "click " + W + "OS_ClearingUI(Clone)/Content/Btns/" + button, "wait 1" }).Concat(more).ToArray()).Split("> show");
	}

	static readonly string[] TwoVideos = { "click " + S + "Down/Move", "click " + S + "Down/Move", "wait 2" };
	static readonly string[] Draw = { "click " + S + "Down/Btn", "wait 4.5" };

	[Fact]
	public void StoreUnlocksANewSkinForGemsFromVideosAndEquipsOwnedSkins()
	{
		using (GameRun run = Run())
		{
			string[] s = FromResult(run, "0", TwoVideos.Concat(new[] { "show" }).Concat(Draw).Concat(new[] { "show",
				"click " + W + "OS_SkinUnlockUI(Clone)/EquipBtn", "wait 1", "show", "click " + Tg0, "wait 0.5", "show" }).ToArray());
			Assert.Contains("Gem/Text \"100\"", s[1]);
			Assert.Contains(W + "OS_SkinUnlockUI(Clone)/EquipBtn/Text \"Equip\"", s[2]);
			Assert.Contains("Gem/Text \"0\"", s[2]);
			// equipped from the unlock window: the new skin's toggle is the one on
			Assert.Contains(Tg0 + " [toggle off]", s[3]);
			Assert.Single(Regex.Matches(s[3], @"\[toggle on\]"));
			Assert.DoesNotContain("OS_SkinUnlockUI", s[3]);
			// tapping the owned first skin equips it (the ball changes) and switches the other off
			Assert.Contains("[SDK] event SkinUse#3001#use", s[3]);
			Assert.Contains(Tg0 + " [toggle on]", s[4]);
			Assert.Single(Regex.Matches(s[4], @"\[toggle on\]"));
		}
	}

	[Fact]
	public void StorePagesTurnByButtonsAndBySwipe()
	{
		using (GameRun run = Run())
		{
			string drag = "drag {0} " + S + "Scroll View";
			string[] s = FromResult(run, "0", "show", "click " + S + "Scroll View/Btns/Right", "wait 1", "show",
				"click " + S + "Scroll View/Btns/Left", "wait 1", "show", string.Format(drag, -600), "wait 1", "show",
				string.Format(drag, 600), "wait 1", "show");
			for (int i = 1; i <= 5; i++)
			{
				bool second = i % 2 == 0;
				Assert.Contains(S + "Down/Btn/price \"" + (second ? "150" : "100") + "\"", s[i]);
				Assert.Contains(S + "Scroll View/Btns/" + (second ? "Left" : "Right") + " [button]", s[i]);
				Assert.DoesNotContain(S + "Scroll View/Btns/" + (second ? "Right" : "Left") + " [button]", s[i]);
			}
		}
	}

	[Fact]
	public void RandomUnlockHintsWhenGemsAreTooFewAndGivesGemsForAnOwnedSkin()
	{
		using (GameRun run = Run())
		{
			// five random skins on page 1: by the sixth draw one comes again; new ones are sent back unequipped
			var draws = Enumerable.Repeat(TwoVideos.Concat(Draw).Concat(new[] { "show", "click " + W + "OS_SkinUnlockUI(Clone)/BackBtn",
				"click " + W + "OS_ShowGiftUI(Clone)/OK", "wait 2", "show" }), 6).SelectMany(d => d);
			string[] s = FromResult(run, "0", new[] { "click " + S + "Down/Btn", "wait 0.5", "show", "wait 1.5", "show" }.Concat(draws).ToArray());
			Assert.Contains(S + "Failed \"", s[1]);
			Assert.Contains("Gem/Text \"0\"", s[1]);
			Assert.DoesNotContain(S + "Failed", s[2]);
			int gift = s.ToList().FindIndex(x => x.Contains(W + "OS_ShowGiftUI(Clone)/Award/Text \"x100\""));
			Assert.True(gift > 3);
			Assert.Contains(W + "OS_SkinUnlockUI(Clone)/BackBtn/Text \"Back\"", s[3]);
			// back keeps the ball's first skin
			Assert.Contains("skin=OS_Ball_3001(Clone)", s[4]);
			// the gift pays half the skin's price (200) and goes back to the store
			Assert.Contains("Gem/Text \"100\"", s[gift + 1]);
			Assert.Contains(S + "Down/Btn [button]", s[gift + 1]);
			Assert.DoesNotContain("OS_ShowGiftUI", s[gift + 1]);
		}
	}

	[Fact]
	public void SettingsSaveSpeedOnBackSwitchAccountAndQuit()
	{
		using (GameRun run = Run())
		{
			string[] s = FromResult(run, "2", "click " + G + "Operate/Btn/add", "click " + G + "Operate/Btn/add", "show",
				"click " + G + "BackBtn", "wait 1");
			Assert.Contains(G + "Operate/Btn/Text \"7\"", s[1]);
			string second = run.Play("wait 2", Claim, "wait 3", Hall, "wait 1", "show",
				"click " + G + "Account/Switch", "wait 1", "show",
				Hall, "wait 1", "show", "click " + G + "Account/Quit", "wait 1", "show");
			string[] t = second.Split("> show");
			Assert.Contains(G + "Operate/Btn/Text \"7\"", t[1]);
			// switching account: the SDK answers, the windows close and the saved user signs in again
			Assert.Contains("[SDK] change account", t[1]);
			Assert.DoesNotContain(G, t[2]);
			Assert.Contains("MainCanvas/Hall/HallUI/Stage [button]", t[2]);
			Assert.Contains(G + "Operate/Btn/Text \"7\"", t[3]);
			// quitting: the SDK's exit answer ends the game before the last show
			Assert.Contains("[SDK] exit", t[3]);
			Assert.Equal(4, t.Length);
		}
	}

	[Fact]
	public void SpeedClampsAt10And1()
	{
		using (GameRun run = Run())
		{
			string add = "click " + G + "Operate/Btn/add", minus = "click " + G + "Operate/Btn/minus";
			string[] s = FromResult(run, "2", Enumerable.Repeat(add, 5).Concat(new[] { "show", add, "show" })
				.Concat(Enumerable.Repeat(minus, 9)).Concat(new[] { "show", minus, "show" }).ToArray());
			Assert.Contains(G + "Operate/Btn/Text \"10\"", s[1]);
			Assert.Contains(G + "Operate/Btn/Text \"10\"", s[2]);
			Assert.Contains(G + "Operate/Btn/Text \"1\"", s[3]);
			Assert.Contains(G + "Operate/Btn/Text \"1\"", s[4]);
		}
	}

	[Fact]
	public void SoundEffectsStopWhenSwitchedOffStayOffAfterRestartAndComeBack()
	{
		using (GameRun run = Run())
		{
			string first = string.Join("> show", FromResult(run, "2", "click " + G + "Sound/Off", "wait 1", "show", "click " + G + "BackBtn", "wait 1"));
			Assert.Contains("[Sound] OS_2002", first);
			Assert.Contains(G + "Sound/On [button]", first);
			Assert.DoesNotContain("[Sound]", first.Substring(first.IndexOf(G + "Sound/On [button]")));
			string[] t = run.Play("wait 2", Claim, "wait 3", Hall, "wait 1", "show",
				"click " + G + "Sound/On", "wait 1", "show", "click " + G + "BackBtn", "wait 1").Split("> show");
			Assert.DoesNotContain("[Sound]", t[0]);
			Assert.Contains(G + "Sound/On [button]", t[1]);
			Assert.DoesNotContain(G + "Sound/Off", t[1]);
			Assert.Contains(G + "Sound/Off [button]", t[2]);
			Assert.Contains("[Sound] OS_1001", t[2]);
		}
	}
}
