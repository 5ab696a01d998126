/*
 * Runs the game's session flow: once native login has loaded the user data, it sets the language,
 * prepares the ball and gems, and then either drops a first-time player straight into stage mode
 * or shows the hall. Play is driven by events registered in Start. Entering an arena starts the
 * ball's free fall, and its end creates checkpoints and switches to InGame. Passed checkpoints add
 * score and pending gems. A death either offers a reward-video revive or raises GameClearing,
 * which settles records, gems and result windows. The per-run fields PlayScore, gemCount and
 * riseAgainTimes are all reset at clearing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OS_GameManage : SingleClass<OS_GameManage>
{
	[SerializeField]
	[Tooltip("大厅管理")]
	private OS_HallUIManage hallManage;

	[SerializeField]
	[Tooltip("战斗界面管理")]
	private OS_BattleUIManage battleManage;

	[SerializeField]
	[Tooltip("球球管理器")]
	private OS_BallManage ballManage;

	[SerializeField]
	[Tooltip("相机管理")]
	private OS_CameraManage cameraManage;

	private I2.Loc.SetLanguage _languageManage;

	/// <summary>
	/// Looks up the SetLanguage component on this object on first use and caches it.
	/// </summary>
	private I2.Loc.SetLanguage languageManage
	{
		get
		{
			if (_languageManage == null)
			{
				_languageManage = transform.GetComponent<I2.Loc.SetLanguage>();
			}
			return _languageManage;
		}
	}

	private int _playScore;

	public int PlayScore
	{
		get
		{
			return _playScore;
		}
		// Every assignment raises PlayScoreChange with the new value, including the reset to 0 at
		// the end of onClearing, so listeners also see that reset.
		set
		{
			_playScore = value;
			BaseManage<EventManage>.Manage.InvokeEvent(EventKey.PlayScoreChange, PlayScore);
		}
	}

	/// <summary>
	/// Set in onPlayFreeFallEnd to the ball's height at the moment its fall ends.
	/// </summary>
	[HideInInspector]
	public float ballFallingPosY;

	private GameState _currentGameState;

	public GameState CurrentGameState
	{
		get
		{
			return _currentGameState;
		}
		// The branch's side effects run before the value is stored, so inside them
		// _currentGameState still holds the previous state. Assigning the same state again reruns
		// its side effects. The banner ad call runs for every state.
		set
		{
			switch (value)
			{
			case GameState.InHall:
				cameraManage.setOffsetY(1f, false);
				OS_ArenaManage.Manage.clearingSurvive();
				battleManage.gameObject.SetActive(false);
				hallManage.init();
				ballManage.onHall();
				cameraManage.onHall();
				OS_GemManage.Instance.setGemActive(true);
				break;
			case GameState.InGame:
				battleManage.showMask(false);
				battleManage.showMain();
				hallManage.gameObject.SetActive(false);
				OS_ArenaManage.Manage.AllBuilding.localEulerAngles = Vector3.zero;
				ballManage.reset();
				SingleClass<OS_RotateManage>.Interface.setRotateState(true);
				// The guidance shows only on the first InGame entry after a first login, because
				// the flag is cleared right here.
				if (OS_User.Manage.isFirstLogin)
				{
					battleManage.showGuidance();
					OS_User.Manage.isFirstLogin = false;
				}
				else
				{
					battleManage.hideGuidance();
				}
				OS_GemManage.Instance.setGemActive(false);
				break;
			case GameState.Stop:
				SingleClass<OS_RotateManage>.Interface.setRotateState(false);
				battleManage.showMask(true);
				break;
			case GameState.GameOver:
				onClearing();
				OS_GemManage.Instance.setGemActive(true);
				break;
			}
			AdMgr.Instance.ShowBannerAd();
			_currentGameState = value;
		}
	}
	/// <summary>看视频复活按钮状态</summary>
	public bool IsRewardVideoAdLoaded
	{
		get
		{
			return AdMgr.Instance.IsRewardVideoAdLoaded;
		}
	}

	/// <summary>
	/// Revives used in the current run. gameToContinue raises it, onClearing resets it, and
	/// onPlayerDie stops offering revives once it reaches 2.
	/// </summary>
	private int riseAgainTimes;

	/// <summary>True once onLoginSuccess has loaded the user data.</summary>
	public bool isInitData { get; private set; }

	public int maxStage
	{
		get
		{
			return OS_User.Manage._arenaLevel;
		}
	}

	/// <summary>Changes the gems by change; false, with nothing changed, when the balance would go below 0.</summary>
	public bool setGem(int change)
	{
		// Example: with a balance of 5 and a change of -7 the sum is -2, so this returns false and
		// the balance stays 5.
		if (OS_GemManage.Instance.PlayerGem + change < 0)
		{
			return false;
		}
		OS_GemManage.Instance.onGemChange(change);
		return true;
	}

	/// <summary>
	/// Captured once, when the instance is created, so IsDataChange compares against the day the
	/// game started.
	/// </summary>
	private long startZeroTimerStamp = Helper.getZeroTimerStamp();

	/// <summary>ZeroTimer: true once local midnight has passed since the game started.</summary>
	public bool IsDataChange(DataChangeType type)
	{
		return Helper.getZeroTimerStamp() > startZeroTimerStamp;
	}

	private float enterArenaTime;

	public bool isNoAds
	{
		get
		{
			return PlayerPrefs.HasKey("NoAsd");
		}
		// The assigned value is not read, so any assignment writes the key and the getter returns
		// true from then on.
		set
		{
			PlayerPrefs.SetInt("NoAsd", 1);
		}
	}

	private void Start()
	{
		BaseManage<EventManage>.Manage.AddEventListener(EventKey.GameEnterArena, ArenaInit);
		BaseManage<EventManage>.Manage.AddEventListener(EventKey.GameArenaBePromoted, onArenaBePromoted);
		BaseManage<EventManage>.Manage.AddEventListener(EventKey.GameContinue, gameToContinue);
		BaseManage<EventManage>.Manage.AddEventListener(EventKey.GameClearing, gameOver);
		BaseManage<EventManage>.Manage.AddEventListener(EventKey.ReturnToTheHall, onReturnToTheHall);
		BaseManage<EventManage>.Manage.AddEventListener(EventKey.PlayFreeFallEnd, onPlayFreeFallEnd);
		BaseManage<EventManage>.Manage.AddEventListener(EventKey.PlayDie, onPlayerDie);
		// A true PlayStateChange triggers the brief slow-motion in setingGameTime.
		BaseManage<EventManage>.Manage.AddEventListener(EventKey.PlayStateChange, delegate(object obj)
		{
			if ((bool)obj)
			{
				StartCoroutine(setingGameTime());
			}
		});
		BaseManage<EventManage>.Manage.AddEventListener(EventKey.ThroughCheckPoint, upDateScore);
		DataManage.Manage.initForeverTable();
		NotificationTools.Tools.Init();
		// The login outcome arrives through the callbacks: onLoginSuccess after a login, and
		// onChange, which reruns the same setup.
		NativeConnect.Connect.callLogin(string.Empty, onLoginSuccess, onChange);
		NativeConnect.Connect.addListener("Exit", onQuitGame);
		// Needs a child named "Adjust"; Transform.Find returns null without one, and reading
		// gameObject would then throw.
		transform.Find("Adjust").gameObject.SetActive(NativeConnect.Connect.UserAdjust);
	}

	private void onChange(string info)
	{
		// Closes the open windows before repeating the post-login setup with an empty callback
		// string.
		WindowManage.Manage.resetWindow();
		onLoginSuccess(string.Empty);
	}

	private void onLoginSuccess(string callBack)
	{
		// Everything below runs only after the user data has loaded, which is why isInitData is
		// set first.
		OS_User.Manage.init(delegate
		{
			isInitData = true;
			NativeConnect.Connect.callReportRoleInfo(string.Empty);
			// On the very first run, SetLanguageStart stores the system language in UserLanguage
			// through setLanguage, so the check below reapplies that choice. On later runs the
			// saved language is used, and "CN" is applied only if nothing was ever saved.
			SetLanguageStart();
			if (string.IsNullOrEmpty(OS_User.Manage.UserLanguage))
			{
				setLanguage("CN");
			}
			else
			{
				setLanguage(OS_User.Manage.UserLanguage);
			}
			if (!OS_User.Manage.isFirstLogin)
			{
				hallManage.resetHall();
			}
			ballManage.init();
			// An empty PackageTime is taken as a first launch: the package timer is seeded from
			// the waitTime of PackageData row 1.
			if (string.IsNullOrEmpty(OS_User.Manage.PackageTime))
			{
				PackageData data = DataManage.Manage.getTable<PackageData>().getData(1);
				OS_User.Manage.setPackageTime(data.waitTime);
				GA_Ctrl.OpenGame();
			}
			OS_User.Manage.checkLoginDay();
			OS_GemManage.Instance.init();
			// Start point for the time-to-first-game figure that ArenaInit reports.
			firstStartGame = Time.realtimeSinceStartup;
			if (OS_User.Manage.isFirstLogin)
			{
				OS_ArenaManage.Manage.setArenaType(ArenaType.StageMode);
				ArenaInit(null);
			}
			else
			{
				CurrentGameState = GameState.InHall;
				// Invoke finds the method by name, so this string must match ContinuousOnline
				// exactly.
				Invoke("ContinuousOnline", 300f);
			}
		});
	}

	private void ContinuousOnline()
	{
	}

	/// <summary>
	/// Handles GameEnterArena and is called directly on a first login. It resets the arena and
	/// starts the ball's free fall. The InGame state is set only when the fall ends, in
	/// onPlayFreeFallEnd.
	/// </summary>
	private void ArenaInit(object obj)
	{
		BaseManage<EventManage>.Manage.InvokeEvent(EventKey.ChangeBackground, 0);
		cameraManage.setOffsetY(2f, true);
		OS_ArenaManage.Manage.reset();
		// Read by onClearing to work out the play time of the run.
		enterArenaTime = Time.realtimeSinceStartup;
		battleManage.init();
		ballManage.doFreeFall();
		OS_GemManage.Instance.setGemActive(false);
		WindowManage.Manage.clearPreviousLayer();
		// GameNum is raised only in onClearing, so 0 here means no game has been finished yet.
		if (OS_User.Manage.GameNum == 0)
		{
			GA_Ctrl.PlayFirstHomeScreen(Time.realtimeSinceStartup - firstStartGame);
			GA_Ctrl.EnterGame();
		}
	}

	private void onPlayFreeFallEnd(object obj)
	{
		ballFallingPosY = ballManage.transform.position.y;
		StartCoroutine(startCreate());
		CurrentGameState = GameState.InGame;
	}

	private IEnumerator startCreate()
	{
		// The five CreateCheckPoint events are spread over five fixed-update steps rather than
		// fired in one frame.
		for (int i = 0; i < 5; i++)
		{
			BaseManage<EventManage>.Manage.InvokeEvent(EventKey.CreateCheckPoint, null);
			yield return new WaitForFixedUpdate();
		}
	}

	private int gemCount;

	private void upDateScore(object obj)
	{
		// obj is the number of obstacles passed in one go; zero or less changes nothing.
		int consecutive = (int)obj;
		if (consecutive <= 0)
		{
			return;
		}
		OS_User.Manage.ThroughObstacles++;
		if (OS_User.Manage.SinglePassMaxNum < consecutive)
		{
			OS_User.Manage.SinglePassMaxNum = consecutive;
		}
		// Example: consecutive 4 with fraction 10 gives 40 points and adds 4 - 2 = 2 pending gems.
		// A run of 1 or 2 earns no gems. Pending gems are credited only at clearing.
		int score = consecutive * OS_ArenaManage.Manage.fraction;
		PlayScore += score;					//当前游戏积分
		
		if (consecutive > 2)
		{
			gemCount += consecutive - 2;			
		}
		SingleClass<OS_AffieManage>.Interface.showAffie(score, consecutive);
	}

	public void doGameStop()
	{
		CurrentGameState = GameState.Stop;
	}

	private void onPlayerDie(object obj)
	{
		// Stop turns rotation off and shows the mask before the game decides between a revive and
		// clearing.
		CurrentGameState = GameState.Stop;
		battleManage.hideMain();
		
		if (riseAgainTimes >= 2)//使用复活次数达到2次时
		{					
			BaseManage<EventManage>.Manage.InvokeEvent(EventKey.GameClearing, null);
		}
		else
		{
			int previousScore = OS_ArenaManage.Manage.CurrentArenaType.Equals(ArenaType.StageMode) ? OS_User.Manage.StageMaxScore : OS_User.Manage.EndlessScore;

			// Example: with a previous best of 1000 the threshold is 750, so a score of 700
			// qualifies. With no previous best the threshold is 0, which no score can be below.
			bool PlayScoreSmall = PlayScore < previousScore * 0.75f;			//玩家此次积分是否小于之前的75%
			// _gameIntervalNum rises at each clearing and is reset by a revive, so a 5 means five
			// finished games in a row without reviving.
			if (OS_User.Manage._gameIntervalNum >= 5 || PlayScoreSmall)			//连续死亡达到5次或此次成绩小于之前75%
			{
				GA_Ctrl.Fuhuo_VideoLoaded(IsRewardVideoAdLoaded);	
				if (IsRewardVideoAdLoaded)
				{
					battleManage.doRiseAgain();//复活界面
				}
				else
				{
					BaseManage<EventManage>.Manage.InvokeEvent(EventKey.GameClearing, null);	
				}
			}
			else
			{
				BaseManage<EventManage>.Manage.InvokeEvent(EventKey.GameClearing, null);				
			}
		}
	}

	private void gameToContinue(object obj)
	{
		OS_ArenaManage.Manage.onContinue();
		// Keeps the ball's x, moves it to the arena's continue height and sets z to 0.
		ballManage.transform.position = new Vector3(ballManage.transform.position.x, OS_ArenaManage.Manage.getContinuePoint, 0f);
		CurrentGameState = GameState.InGame;
		OS_User.Manage.RiseAgainCount++;
		OS_User.Manage._gameIntervalNum = 0;
		riseAgainTimes++;
	}

	private void gameOver(object obj)
	{
		CurrentGameState = GameState.GameOver;
	}

	/// <summary>
	/// Runs from the GameOver branch of the CurrentGameState setter. It updates counters and the
	/// per-mode record, credits pending gems, reports play time, and shows the result, with the
	/// endless-mode turntable in front of it.
	/// </summary>
	private void onClearing()
	{
		OS_User.Manage.GameNum++;
		OS_User.Manage.Task_GameNum++;
		OS_User.Manage._gameIntervalNum++;
		bool isBreakARecord = false;
		int gameModelNum;
		string gameModel;
		if (OS_ArenaManage.Manage.CurrentArenaType.Equals(ArenaType.StageMode))
		{
			if (PlayScore > OS_User.Manage.StageMaxScore)
			{
				OS_User.Manage.StageMaxScore = PlayScore;
				isBreakARecord = true;
			}
			OS_User.Manage.GameNum_Level++;
			gameModel = "Level mode";
			gameModelNum = OS_User.Manage.GameNum_Level;
			GA_Ctrl.Level(OS_User.Manage._arenaLevel, false);
		}
		else
		{
			if (PlayScore > OS_User.Manage.EndlessScore)
			{
				OS_User.Manage.EndlessScore = PlayScore;
				isBreakARecord = true;
				OS_User.Manage.RefreshRecord++;
			}
			OS_User.Manage.GameNum_Less++;
			gameModel = "Endless mode";
			gameModelNum = OS_User.Manage.GameNum_Less;
		}
		OS_GemManage.Instance.onGemChange(gemCount);
		// Example: 50 real seconds since enterArenaTime gives ceil(50 × 0.6) = 30.
		int playTime = Mathf.CeilToInt((Time.realtimeSinceStartup - enterArenaTime) * 0.6f);
		// GameNum was raised at the top, so 1 means this is the first game ever finished.
		if (OS_User.Manage.GameNum == 1)
		{
			GA_Ctrl.FirstGamePlayNumber(playTime);
		}
		else
		{
			GA_Ctrl.EndlessLevelPlayTimeORHitScore(playTime, PlayScore);
		}
		// Copied because gemCount is reset to 0 further down, before any delayed window callback
		// runs.
		int getArenaGem = gemCount;
		if (OS_ArenaManage.Manage.CurrentArenaType.Equals(ArenaType.EndlessMode))
		{
			bool isShowTurntable = false;
			// The turntable is chosen in this order: the first death of the day; otherwise beating
			// the previous endless run's score, once a day; otherwise any score above 1000.
			if (OS_User.Manage.firstDieForEveryDay)
			{
				OS_User.Manage.firstDieForEveryDay = false;
				isShowTurntable = true;
			}
			else if (PlayScore > OS_User.Manage.PreviousRecord && OS_User.Manage.refreshRecordForEveryDay)
			{
				OS_User.Manage.refreshRecordForEveryDay = false;
				isShowTurntable = true;
			}
			else if (PlayScore > 1000)
			{
				isShowTurntable = true;
			}
			if (isShowTurntable)
			{
				// A local copy, so the turntable callback never reads PlayScore, which is reset to
				// 0 below.
				int score = PlayScore;
				WindowManage.Manage.createWindow<OS_Turntable>(WindowID.OS_Turntable, delegate (OS_Turntable turntable)
				{
					turntable.showTurntable(delegate
					{
						showClearing(isBreakARecord, score, getArenaGem);
					});
				});
				
			}
			else
			{
				showClearing(isBreakARecord, PlayScore, getArenaGem);
			}
			// Stores this run's score, not the best, so the next comparison is against the last
			// endless run.
			OS_User.Manage.PreviousRecord = PlayScore;
		}
		else
		{
			showClearing(isBreakARecord, PlayScore, getArenaGem);
		}
		PlayScore = 0;
		gemCount = 0;
		riseAgainTimes = 0;
		GA_Ctrl.click_Mode(OS_ArenaManage.Manage.CurrentArenaType.Equals(ArenaType.StageMode) ? "Stage" : "Endless");
		GA_Ctrl.PlayerCount(gameModel, gameModelNum);
		if (OS_ArenaManage.Manage.CurrentArenaType.Equals(ArenaType.EndlessMode))
		{
			AdMgr.Instance.ShowInterAd(null);
		}
	}

	private void showClearing(bool isBreakARecord, int score, int gemNum)
	{
		WindowManage.Manage.createWindow<OS_ClearingUI>(WindowID.OS_ClearingUI, delegate (OS_ClearingUI clearingUI)
		{
			clearingUI.show(isBreakARecord, score, gemNum);
		});
	}

	private Dictionary<int, LevelDropData> _checkpointDropDic;

	/// <summary>
	/// Built on first use from LevelDropData rows 1 to Count, keyed by leveldrop. For a duplicate
	/// key, the first row read is kept.
	/// </summary>
	private Dictionary<int, LevelDropData> checkpointDropDic
	{
		get
		{
			if (_checkpointDropDic == null)
			{
				_checkpointDropDic = new Dictionary<int, LevelDropData>();
				for (int i = 1; i <= DataManage.Manage.getTable<LevelDropData>().table.Count; i++)
				{
					LevelDropData data = DataManage.Manage.getTable<LevelDropData>().getData(i);
					if (!checkpointDropDic.ContainsKey(data.leveldrop))
					{
						checkpointDropDic.Add(data.leveldrop, data);
					}
				}
			}
			return _checkpointDropDic;
		}
	}

	private void onArenaBePromoted(object obj)
	{
		SoundManager.Manage.playEffectById((int)SoundClip.Promoted);
		// The level is logged before it is raised and then passed to the arena, so the arena's
		// level is already the new one when the next arena is entered.
		CurrentGameState = GameState.Stop;
		WindowManage.Manage.createWindow<OS_PromotedUI>(WindowID.OS_PromotedUI, delegate (OS_PromotedUI promotedUI)
		{
			promotedUI.showPromoted(OS_User.Manage._arenaLevel, showPromotedAward);
		});
		GA_Ctrl.Level(OS_User.Manage._arenaLevel, true);
		OS_User.Manage._arenaLevel++;
		OS_ArenaManage.Manage.setArenaLevel(OS_User.Manage._arenaLevel);
	}

	/// <summary>
	/// Every path ends by raising GameEnterArena, which starts the next arena through ArenaInit.
	/// </summary>
	private void showPromotedAward(int level)
	{
		bool passIsShowAd = false;
		// Example: levels 3 and 5 get an interstitial, while 1, 2 and 4 do not.
		if (level >= 3)
		{
			passIsShowAd = level % 2 == 1;
		}
		if (checkpointDropDic.ContainsKey(level))
		{
			// A level listed in the drop table unlocks the skin named by its ShopData row. Other
			// levels show the turntable, whose own callback decides whether an ad plays.
			ShopData data = DataManage.Manage.getTable<ShopData>().getData(checkpointDropDic[level].productid);
			OS_User.Manage.addSkin(data.resource);
			WindowManage.Manage.createWindow<OS_SkinUnlockUI>(WindowID.OS_SkinUnlockUI, delegate (OS_SkinUnlockUI skinUnlockUI)
			{
				skinUnlockUI.show(data.resource, checkpointDropDic[level].localization, delegate (int skinid)
				{
					if (passIsShowAd)
					{
						AdMgr.Instance.ShowInterAd(delegate
						{
							BaseManage<EventManage>.Manage.InvokeEvent(EventKey.GameEnterArena, null);
						});
					}
					else
					{
						BaseManage<EventManage>.Manage.InvokeEvent(EventKey.GameEnterArena, null);
					}
				});
			});
		}
		else
		{
			WindowManage.Manage.createWindow<OS_Turntable>(WindowID.OS_Turntable, delegate (OS_Turntable turntableUI)
			{
				turntableUI.showTurntable(delegate (bool showInterAd)
				{
					if (showInterAd)
					{
						AdMgr.Instance.ShowInterAd(delegate
						{
							BaseManage<EventManage>.Manage.InvokeEvent(EventKey.GameEnterArena, null);
						});
					}
					else
					{
						BaseManage<EventManage>.Manage.InvokeEvent(EventKey.GameEnterArena, null);
					}
				});
			});
		}
	}

	private void onReturnToTheHall(object obj)
	{
		WindowManage.Manage.clearPreviousLayer();
		CurrentGameState = GameState.InHall;
	}

	private IEnumerator setingGameTime()
	{
		// WaitForSeconds counts scaled time and is built after the scale drops to 0.01, so it
		// waits 0.8 × 0.01 = 0.008 scaled seconds. At that scale that is about 0.8 real seconds.
		Time.timeScale = 0.01f;
		yield return new WaitForSeconds(0.8f * Time.timeScale);
		Time.timeScale = 1f;
	}

	/// <summary>
	/// Applies the language code through I2 and saves it as the user's language.
	/// </summary>
	public void setLanguage(string _Language)
	{
		languageManage._Language = _Language;
		languageManage.ApplyLanguage();
		OS_User.Manage.UserLanguage = _Language;
	}

	private float firstStartGame;

	public void SetLanguageStart()
	{
		// The key is written before the mapping runs, so the system language is applied at most
		// once per install. Later choices come from UserLanguage.
		if (PlayerPrefs.HasKey("SetLanguage"))
		{
			return;
		}
		PlayerPrefs.SetString("SetLanguage", "true");
		switch (Application.systemLanguage)
		{
		case SystemLanguage.Chinese:
			Debug.Log("当前语言CN");
			setLanguage("CN");
			break;
		case SystemLanguage.English:
			Debug.Log("当前语言EN");
			setLanguage("EN");
			break;
		case SystemLanguage.French:
			Debug.Log("当前语言FR");
			setLanguage("FR");
			break;
		case SystemLanguage.German:
			Debug.Log("当前语言DE");
			setLanguage("DE");
			break;
		case SystemLanguage.Japanese:
			Debug.Log("当前语言JP");
			setLanguage("JP");
			break;
		case SystemLanguage.Korean:
			Debug.Log("当前语言KO");
			setLanguage("KO");
			break;
		case SystemLanguage.Russian:
			Debug.Log("当前语言RU");
			setLanguage("RU");
			break;
		case SystemLanguage.ChineseSimplified:
			Debug.Log("当前语言CN");
			setLanguage("CN");
			break;
		case SystemLanguage.ChineseTraditional:
			Debug.Log("当前语言TW");
			setLanguage("TW");
			break;
		case SystemLanguage.Swedish:
			Debug.Log("当前语言SV");
			setLanguage("SV");
			break;
		case SystemLanguage.Portuguese:
			Debug.Log("当前语言PT");
			setLanguage("PT");
			break;
		case SystemLanguage.Spanish:
			Debug.Log("当前语言ES");
			setLanguage("ES");
			break;
		case SystemLanguage.Thai:
			Debug.Log("当前语言TH");
			setLanguage("TH");
			break;
		default:
			Debug.Log("当前默认语言EN");
			setLanguage("EN");
			break;
		}
	}

	/// <summary>
	/// Handler for the native "Exit" message: saves user data, then quits.
	/// </summary>
	public void onQuitGame(string param)
	{
		OS_User.Manage.saveData();
		UnityEngine.Application.Quit();
	}

	private void OnApplicationFocus(bool focus)
	{
		if (!focus)
		{
			// A save failure while losing focus is only logged, not rethrown.
			try
			{
				OS_User.Manage.saveData();
			}
			catch (Exception ex)
			{
				Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!" + ex.Message);
			}
		}
	}

	protected override void OnDestroy()
	{
		OS_User.Manage.saveData();
		Debug.Log("游戏强制终止");
	}

	private void OnFocus()
	{
		Debug.Log("#####");
	}
}
