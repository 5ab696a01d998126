using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The main scene for the public calls, loaded once: the game, the engine stand-in and this assembly are loaded
/// afresh in a load context of their own, so the game's static singletons are not shared with the other
/// in-process tests; the calls run there (PublicCalls) and their asserts come back here.
/// </summary>
public sealed class MainScene : IDisposable
{
	sealed class Fresh : AssemblyLoadContext
	{
		protected override Assembly Load(AssemblyName name) => name.Name is "Game" or "UnityEngine" or "LitJSON" or "Tests"
			? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;
	}

	readonly Type calls = new Fresh().LoadFromAssemblyName(new AssemblyName("Tests")).GetType(nameof(PublicCalls));

	public MainScene() => Call(nameof(PublicCalls.Open));
	public void Dispose() => Call(nameof(PublicCalls.Close));

	public void Call(string name)
	{
		try { calls.GetMethod(name).Invoke(null, null); }
		catch (TargetInvocationException e) { ExceptionDispatchInfo.Throw(e.InnerException); }
	}
}

/// <summary>The language, rating, online gift, purchase and reminder calls made as a caller would, on the scene's real objects; ads and analytics played through the start program.</summary>
public class PublicCallTests : IClassFixture<MainScene>
{
	readonly MainScene scene;
	public PublicCallTests(MainScene scene) => this.scene = scene;

	[Fact] public void LanguageWindowSwitchesEveryLiveText() => scene.Call(nameof(PublicCalls.Language));
	[Fact] public void RatingWindowYesOpensTheStoreNoIsCounted() => scene.Call(nameof(PublicCalls.Praise));
	[Fact] public void OnlineGiftPaysAndOneMoreForAWatchedVideo() => scene.Call(nameof(PublicCalls.OnlineGift));
	[Fact] public void PurchaseGoesToBillingAndGetsItsAnswer() => scene.Call(nameof(PublicCalls.Purchase));
	[Fact] public void RemindersScheduledOnFocusAndCancelled() => scene.Call(nameof(PublicCalls.Reminders));

	const string B = "GameWorld/All/AllBuilding/";

	[Fact]
	public void AdsAndEventsThroughTheGame()
	{
		using (var run = new GameRun())
		{
			string[] output = run.Play("wait 2", "hit " + B + "1/Annulus/OS_Obstacle_1(Clone)/meshCollider", "wait 2",
				"click MainCanvas/Window/OS_RiseAgainUI(Clone)/Continue", "wait 100", "hit " + B + "4/Annulus/OS_Obstacle_1(Clone)/meshCollider", "wait 1.5",
				"click MainCanvas/Window/OS_TaskAwardUI(Clone)/BackBtn", "wait 3", "click MainCanvas/Window/OS_ClearingUI(Clone)/Content/Btns/0", "wait 2",
				"click MainCanvas/Window/OS_StoreUI(Clone)/BackBtn", "wait 2", "click MainCanvas/Window/OS_ClearingUI(Clone)/Content/Btns/1", "wait 2",
				"click MainCanvas/Window/OS_DailyBonusUI(Clone)/Centre/Content/Day1/Receive", "wait 3", "click MainCanvas/Hall/HallUI/Endless", "wait 3",
				"hit " + B + "1/Annulus/OS_Obstacle_1(Clone)/meshCollider", "wait 8", "click MainCanvas/Window/OS_Turntable(Clone)/Btns/Reward", "wait 5", "show")
				.Split('\n');
			// Banner: shown at the first state change, again only past 90 s (the death at about 105 s); hidden by the task
			// award window, the game over's state change brings it back at once; the task award's close is held back; hidden
			// by the store, its close brings it back; the prize wheel's close (at about 125 s) is held back.
			Assert.Equal(new[] { "> wait 2: [Ads] banner shown", "> wait 1.5: [Ads] banner shown", "> wait 1.5: [Ads] banner hidden",
				"> wait 1.5: [Ads] banner shown", "> wait 2: [Ads] banner hidden", "> wait 2: [Ads] banner shown" },
				output.Select((line, i) => output.Take(i).LastOrDefault(l => l.StartsWith(">")) + ": " + line).Where(l => l.Contains("[Ads] banner")));
			// Rewarded videos: the revive goes on with the run (the second death above); at the prize wheel the 23-gem slice
			// is tripled: 20 (day 1) + 20 (task) + 69.
			Assert.Contains("[Ads] rewarded video watched to the end", output);
			Assert.Equal("MainCanvas/OS_GemManage(Clone)/Gem/Text \"109\"", output.Last(l => l.Contains("Gem/Text")));
			// The endless game over shows an interstitial; every analytics event reaches the SDK and Adjust.
			Assert.Contains("[Ads] interstitial shown and closed", output);
			var sdk = output.Where(l => l.StartsWith("[SDK] event ")).Select(l => l.Substring(12).Split('#')).ToList();
			var adjust = output.Where(l => l.StartsWith("[Adjust] event ")).Select(l => l.Substring(15)).ToList();
			Assert.Contains(new[] { "TurnScreen", "Click", "VideoWatchClick" }, sdk);
			Assert.Contains(new[] { "Challenge/Quest", "1", "True" }, sdk);
			Assert.Contains(new[] { "RewardCount", "VideoWatch", "ReviveVideoWatch" }, sdk);
			Assert.Contains(new[] { "RewardCount", "VideoWatch", "TurnVideoWatch" }, sdk);
			Assert.Equal(sdk.Select(e => e[0] + " " + e[1] + "=" + e[2]), adjust);
		}
	}

	[Fact]
	public void AdjustOffAndVideoClosedEarly()
	{
		using (var run = new GameRun())
		{
			run.Env["SDK_USER_ADJUST"] = "0";
			run.Env["ADS_VIDEO_WATCHED"] = "0";
			string output = run.Play("wait 2", "hit " + B + "1/Annulus/OS_Obstacle_1(Clone)/meshCollider", "wait 2",
				"click MainCanvas/Window/OS_RiseAgainUI(Clone)/Continue", "wait 2", "show");
			Assert.Contains("[Ads] rewarded video closed early", output);
			Assert.Contains("MainCanvas/Window/OS_ClearingUI(Clone)/Content/Btns/Restart [button]", output);
			Assert.Contains("[SDK] event ReviveScreen#Click#ReviveWatchClick", output);
			Assert.DoesNotContain("[Adjust]", output);
		}
	}
}

/// <summary>The calls themselves; they run in MainScene's load context, one after another on the one scene.</summary>
public static class PublicCalls
{
	static readonly string prefs = Path.Combine(Path.GetTempPath(), "balldrop-" + Guid.NewGuid().ToString("N") + ".prefs");
	static readonly StringWriter log = new StringWriter();
	static TextWriter console;
	static string started;

	/// <summary>A fresh save; the first stage run ends on an obstacle (revive window closed): result and task award windows up.</summary>
	public static void Open()
	{
		Environment.SetEnvironmentVariable("UNITY_PREFS", prefs);
		console = Console.Out;
		Console.SetOut(log);
		Engine.LoadScene("Scenes/Main.layout");
		started = Run(2);
		Collider ball = Engine.Roots.SelectMany(r => r.GetComponentsInChildren<OS_BallManage>(true)).First().GetComponent<Collider>();
		Engine.TriggerEnter(ball, Engine.FindAny("GameWorld/All/AllBuilding/1/Annulus").GetComponentsInChildren<Collider>()
			.First(c => c.transform.parent.name.StartsWith("OS_Obstacle")));
		Run(2);
		Click("OS_RiseAgainUI(Clone)/CloseBtn");
		Run(3);
	}

	public static void Close()
	{
		Console.SetOut(console);
		File.Delete(prefs);
	}

	/// <summary>Runs frames; what was printed since the last call.</summary>
	static string Run(float seconds)
	{
		Engine.Run(seconds);
		string text = log.ToString();
		log.GetStringBuilder().Clear();
		return text;
	}

	static GameObject Find(string path) => Engine.FindAny("MainCanvas/Window/" + path);
	static string Text(string path) => Find(path).GetComponent<Text>().text;
	static bool Shown(string path) => Find(path).activeInHierarchy;

	/// <summary>Taps a Button or Toggle as the player does, then runs a second.</summary>
	static string Click(string path)
	{
		Assert.True(Shown(path), path);
		if (Find(path).GetComponent<Toggle>() is Toggle toggle) toggle.isOn = !toggle.isOn;
		else Find(path).GetComponent<Button>().onClick.Invoke();
		return Run(1);
	}

	static T Window<T>(WindowID id) where T : GameWindow
	{
		T window = null;
		WindowManage.Manage.createWindow<T>(id, w => window = w);
		return window;
	}

	const string Lang = "OS_LanguageUI(Clone)/", Toggles = Lang + "Catalogue/Scroll View/Viewport/Content/";
	const string Describe = "OS_TaskAwardUI(Clone)/Task/describe";

	static string[] TogglesOn() => "CN TW EN JP KO DE FR RU SV PT ES TH".Split(' ').Where(l => Find(Toggles + l).GetComponent<Toggle>().isOn).ToArray();

	public static void Language()
	{
		string current = LocalizationManager.CurrentLanguage, pick = current == "EN" ? "CN" : "EN";
		string before = Text(Describe);
		Assert.Equal(ScriptLocalization.Get("Task_1"), before);
		OS_SetingUI seting = Window<OS_SetingUI>(WindowID.OS_SetingUI);
		foreach (string leave in new[] { "Really/NO", "BackBtn" })
		{
			seting.btnCallBack_language();
			Run(0.5f);
			Assert.Equal(new[] { current }, TogglesOn());
			Click(Toggles + "DE");
			Assert.True(Shown(Lang + "Really"));
			Click(Lang + leave);
			Assert.False(Shown(Lang.TrimEnd('/')));
			Assert.Equal(new[] { current }, TogglesOn());
			Assert.Equal(current, LocalizationManager.CurrentLanguage);
		}
		seting.btnCallBack_language();
		Run(0.5f);
		Click(Toggles + pick);
		Click(Lang + "Really/OK");
		Assert.False(Shown(Lang.TrimEnd('/')));
		Assert.Equal(pick, LocalizationManager.CurrentLanguage);
		Assert.Equal(pick, OS_User.Manage.UserLanguage);
		Assert.Equal(pick == "EN" ? "Play 1 game" : "完成1局游戏", Text(Describe));
		Assert.Equal(Text(Describe), Text("OS_ClearingUI(Clone)/Content/Percentage/Task/describe"));
		// reopened, only the new language is ticked, and a tap on the old one asks again
		seting.btnCallBack_language();
		Run(0.5f);
		Assert.Equal(new[] { pick }, TogglesOn());
		Click(Toggles + current);
		Assert.True(Shown(Lang + "Really"));
		Click(Lang + "Really/NO");
	}

	public static void Praise()
	{
		int refused = OS_User.Manage._refusedToNumber, called = 0;
		OS_PraiseUI praise = Window<OS_PraiseUI>(WindowID.OS_PraiseUI);
		praise.showPraise(() => called++);
		Assert.DoesNotContain("[URL]", Click("OS_PraiseUI(Clone)/Bg/NoBtn"));
		Assert.Equal((refused + 1, 1, false, false), (OS_User.Manage._refusedToNumber, called, AdMgr.Instance.isYes, Shown("OS_PraiseUI(Clone)")));
		praise.showPraise(() => called++);
		Assert.Contains("[URL] https://play.google.com/store/apps/details?id=com.helixrush", Click("OS_PraiseUI(Clone)/Bg/YesBtn"));
		Assert.Equal((refused + 1, 2, true, false), (OS_User.Manage._refusedToNumber, called, AdMgr.Instance.isYes, Shown("OS_PraiseUI(Clone)")));
	}

	const string Gift = "OS_OnlineGift(Clone)/", Gems = "MainCanvas/OS_GemManage(Clone)/Gem/Text";

	static int ShownGems() => int.Parse(Engine.FindAny(Gems).GetComponent<Text>().text);

	public static void OnlineGift()
	{
		OS_OnlineGift gift = Window<OS_OnlineGift>(WindowID.OS_OnlineGift);
		int gems = ShownGems();
		foreach (string watched in new[] { "1", "0" })
		{
			Environment.SetEnvironmentVariable("ADS_VIDEO_WATCHED", watched);
			gift.show(30);
			Run(3);
			Assert.Equal((gems += 30, "x30"), (ShownGems(), Text(Gift + "Award/Text")));
			Assert.Contains(watched == "1" ? "watched to the end" : "closed early", Click(Gift + "OneMore"));
			Run(3);
			Assert.Equal(gems += watched == "1" ? 30 : 0, ShownGems());
			Assert.False(Shown(Gift.TrimEnd('/')));
		}
		Environment.SetEnvironmentVariable("ADS_VIDEO_WATCHED", null);
		Environment.SetEnvironmentVariable("ADS_VIDEO_LOADED", "0");
		gift.show(30);
		Run(3);
		Environment.SetEnvironmentVariable("ADS_VIDEO_LOADED", null);
		Assert.False(Shown(Gift + "OneMore"));
		Click(Gift + "Close");
		Assert.Equal((gems + 30, false), (ShownGems(), Shown(Gift.TrimEnd('/'))));
	}

	public static void Purchase()
	{
		bool? bought = null;
		ZALNERIO.IAPCtrl.BuyProduct("noads", paid => bought = paid);
		Assert.Contains("[SDK] pay noads: False", Run(0.1f));
		Assert.False(bought);
		com.AlsaVex.SDK.UnityConnect.PayAnswer = "True";
		ZALNERIO.IAPCtrl.BuyProduct("noads", paid => bought = paid);
		Run(0.1f);
		com.AlsaVex.SDK.UnityConnect.PayAnswer = "False";
		Assert.True(bought);
	}

	public static void Reminders()
	{
		Assert.StartsWith("[Notification] cancelled 0", started);
		Assert.NotNull(GameObject.Find("NotificationTools"));
		DateTime now = DateTime.Now;
		string[] pushes = new[] { 24, 48, 168 }.Select((h, i) => "[Notification] scheduled " + now.AddHours(h).ToString("yyyy-MM-dd HH:mm",
			CultureInfo.InvariantCulture) + " \"" + ScriptLocalization.Get("Push" + (i + 1)) + "\"").ToArray();
		// to the background: the pause and the focus loss schedule them once
		Engine.Focus(false);
		Assert.Equal(pushes, Run(0.1f).Split('\n').Where(l => l.StartsWith("[Notification]")));
		// back: they are cancelled and none stays scheduled while the game is in front
		Engine.Focus(true);
		Assert.Equal(new[] { "[Notification] cancelled 3" }, Run(0.1f).Split('\n').Where(l => l.StartsWith("[Notification]")));
		NotificationTools.Tools.NotificationMessage("Come back", 20, true);
		Assert.Contains("[Notification] scheduled " + now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + " 20:00 \"Come back\" every Day", Run(0.1f));
		NotificationTools.Tools.Init();
		Assert.Contains("[Notification] cancelled 1", Run(0.1f));
	}
}
