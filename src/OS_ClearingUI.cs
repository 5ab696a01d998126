/*
 * Result screen shown after a round. It shows the score, the gems earned, the best score for the
 * current arena type and the progress of the current task, plus a timed gift that pays gems after
 * a rewarded video. init must run first: it caches child objects, wires the buttons and subscribes
 * upDatePackageId to the UpDatePackage event. show fills the texts and calls gameObjShow, which
 * restarts the upDatePackageTime countdown to the user's PackageTime. Leaving goes through gotoUI,
 * which raises the mask, plays "Clearing", then runs the target action and hides the window.
 */
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class OS_ClearingUI : GameWindow {
    private Animation anim;

    private GameObject giftObj;

    #region 前部分
    private Text currentScore;

    private GameObject maxScoreObj;

    private Text bestScore;
    #endregion

    private Text packageTime;

    #region 任务相关
    private Text challengeValue;

    private GameObject task;

    private Image taskBar;

    private Text taskValue;

    private Localize taskDescribe;
    #endregion

    #region 礼包
    private Image onlineGiftImage;
    #endregion

    private GameObject mask;

    private GameObject giftGo;

    private GameObject bestGo;

    private Text gemText;

    private GameObject noAdsObj;

    private Text giftGem;

    private GameObject plaint;

    private Localize noAdsLocalize;

    private GameObject hint;

    /// <summary>
    /// True once a task award has been granted during this showing, so upDateTask treats progress
    /// as 0 for the next task. show resets it.
    /// </summary>
    private bool isGetTaskAward = false;

    /// <summary>
    /// Gem amount of the current gift. upDateTimeShow sets it when the countdown reaches zero, and
    /// onResult_GetPackage pays it.
    /// </summary>
    private int packageAward;

    private Vector2 _gemDropVec;

    /// <summary>
    /// Computed once as the gift object's local position plus its anchored position, offset by
    /// (-20, -103). Vector2.zero also means "not computed yet", so a true result of zero is
    /// recomputed on every read.
    /// </summary>
    private Vector2 gemDropVec {
        get {
            if (_gemDropVec == Vector2.zero) {
                RectTransform rect = giftObj.transform as RectTransform;
                _gemDropVec = rect.localPosition + rect.anchoredPosition3D + new Vector3(-20, -103);
            }
            return _gemDropVec;
        }
    }

    public override void init() {
        // A listener is added on every init call. The event carries the package id as a boxed int.
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.UpDatePackage, upDatePackageId);

        this.anim = transform.GetComponent<Animation>();
        giftObj = transform.Find("Content/OnlinePackage").gameObject;

        #region 前面部分
        currentScore = transform.Find("Content/Param/ThisScore/Score").GetComponent<Text>();
        maxScoreObj = transform.Find("Content/Param/MaxScore").gameObject;
        bestScore = maxScoreObj.transform.Find("MaxScore/Max/Text").GetComponent<Text>();
        #endregion

        packageTime = transform.Find("Content/OnlinePackage/Text").GetComponent<Text>();
        #region 任务部分
        task = transform.Find("Content/Percentage/Task").gameObject;
        challengeValue = task.transform.Find("Chalenge/Value").GetComponent<Text>();
        taskBar = task.transform.Find("Image").GetComponent<Image>();
        taskValue = task.transform.Find("Text").GetComponent<Text>();
        taskDescribe = task.transform.Find("describe").GetComponent<Localize>();
        #endregion

        #region 礼包
        onlineGiftImage = transform.Find("Content/OnlinePackage").GetComponent<Image>();
        #endregion


        mask = transform.Find("Content/Mask").gameObject;

        giftGo = transform.Find("Content/OnlinePackage/gift").gameObject;

        bestGo = transform.Find("Content/Param/ThisScore/Best").gameObject;

        gemText = transform.Find("Content/Param/GainGem/Gem/Text").GetComponent<Text>();

        noAdsObj = transform.Find("Content/Btns/NoADS").gameObject;

        giftGem = transform.Find("Content/OnlinePackage/gift/gem").GetComponent<Text>();

        plaint = transform.Find("Content/Btns/0/plaintObj").gameObject;

        noAdsLocalize = noAdsObj.transform.Find("Text").GetComponent<Localize>();

        hint = transform.Find("Content/Hint").gameObject;

        #region 按钮事件添加
        Button restartBtn = transform.Find("Content/Btns/Restart").GetComponent<Button>();
        restartBtn.onClick.AddListener(btnCallBack_restart);

        Button noAds = noAdsObj.GetComponent<Button>();
        noAds.onClick.AddListener(btnCallBack_notAds);

        Button skinBtn = transform.Find("Content/Btns/0").GetComponent<Button>();
        skinBtn.onClick.AddListener(btnCallBack_Skin);

        Button homeBtn = transform.Find("Content/Btns/1").GetComponent<Button>();
        homeBtn.onClick.AddListener(btnCallBack_ReturnHall);

        Button setBtn = transform.Find("Content/Btns/2").GetComponent<Button>();
        setBtn.onClick.AddListener(btnCallBack_Seting);

        Button faceBook = transform.Find("Content/Btns/3").GetComponent<Button>();
        faceBook.onClick.AddListener(btnCallBack_Facebook);

        Button gift = onlineGiftImage.GetComponent<Button>();
        gift.onClick.AddListener(btnCallBack_GetPackage);
        #endregion
    }

    /// <summary>
    /// isGetTaskAward must be cleared before upDateTask runs. gameObjShow activates the object
    /// first, so the countdown coroutine can start.
    /// </summary>
    public void show(bool isBreakARecord, int score, int gemNum) {
        currentScore.text = score + string.Empty;
        gemText.text = "+" + gemNum;
        if (OS_ArenaManage.Manage.CurrentArenaType.Equals(ArenaType.StageMode)) {
            bestScore.text = OS_User.Manage.StageMaxScore + string.Empty;
        } else {
            bestScore.text = OS_User.Manage.EndlessScore + string.Empty;
        }
        isGetTaskAward = false;
        gameObjShow();
        bool isAccomplish = false;
        upDateTask(ref isAccomplish);
        bestGo.SetActive(isBreakARecord);
        maxScoreObj.SetActive(!isBreakARecord);
        GA_Ctrl.click_rankshare(isBreakARecord);

        GA_Ctrl.JieSuan_VideoLoaded(SingleClass<OS_GameManage>.Interface.IsRewardVideoAdLoaded);
        GA_Ctrl.Gift_VideoLoaded(SingleClass<OS_GameManage>.Interface.IsRewardVideoAdLoaded);

    }

    /// <summary>
    /// Example with a 6-row table: ids 1 to 5 look up their row, store its wait time as the next
    /// package time and restart the countdown, while id 6 or more hides the gift. The clamp raises
    /// an id of 0 or below to 1.
    /// </summary>
    private void upDatePackageId(object obj) {
        int packageId = (int)obj;
        if (packageId < DataManage.Manage.getTable<PackageData>().table.Count) {
            packageId = Mathf.Clamp(packageId, 1, DataManage.Manage.getTable<PackageData>().table.Count);
            PackageData data = DataManage.Manage.getTable<PackageData>().getData(packageId);
            OS_User.Manage.setPackageTime(data.waitTime);
            upDatePackage();
        } else {
            giftObj.SetActive(false);
        }
    }

    private void upDatePackage() {
        // A coroutine cannot start on an inactive object, so the countdown restarts only while the
        // window is shown; gameObjShow restarts it on return. Stopping by name first keeps a
        // single countdown running.
        if (gameObject.activeSelf) {
            StopCoroutine("upDatePackageTime");
            StartCoroutine("upDatePackageTime");
        }
    }

    /// <summary>
    /// The gift is visible only while a rewarded video is loaded. Example: ready 90 seconds from
    /// now gives seconds = 90; the first tick shows "00:01:29" and the count then drops by one each
    /// second. At 0 the loop ends, and it does so without calling upDateTimeShow(0).
    /// </summary>
    private IEnumerator upDatePackageTime() {
        if (OS_User.Manage._packageId < DataManage.Manage.getTable<PackageData>().table.Count) {
            giftObj.SetActive(SingleClass<OS_GameManage>.Interface.IsRewardVideoAdLoaded);
            System.DateTime readyTime = System.Convert.ToDateTime(OS_User.Manage.PackageTime);
            System.DateTime now = System.DateTime.Now;
            if (now >= readyTime) {
                upDateTimeShow(0);
            }
            else {
                System.TimeSpan ts1 = new System.TimeSpan(readyTime.Ticks);
                System.TimeSpan ts2 = new System.TimeSpan(now.Ticks);
                System.TimeSpan tsSub = ts1.Subtract(ts2).Duration();
                // The fractional part of a second is dropped.
                int seconds = (int)tsSub.TotalSeconds;
                while (seconds > 0) {
                    seconds--;
                    upDateTimeShow(seconds);
                    yield return new WaitForSeconds(1);
                }
            }
        } else {
            giftObj.SetActive(false);
        }
    }

    private void upDateTimeShow(int seconds) {
        if (seconds <= 0) {
            // The id is clamped to 1..6 before the lookup and written back to the user.
            OS_User.Manage._packageId = Mathf.Clamp(OS_User.Manage._packageId, 1, 6);
            PackageData data = DataManage.Manage.getTable<PackageData>().getData(OS_User.Manage._packageId);
            packageAward = data.AwardNum;
            giftGem.text = "+" + packageAward;
            // The image accepts clicks only while the gift is ready; onResult_GetPackage turns
            // this off again.
            onlineGiftImage.raycastTarget = true;
            packageTime.gameObject.SetActive(false);
            giftGo.SetActive(true);
        } else {
            // Shown as hh:mm:ss; for example, 125 seconds displays as "00:02:05".
            System.TimeSpan t = new System.TimeSpan(0, 0, seconds);
            packageTime.text = t.ToString();
            if (!packageTime.gameObject.activeSelf) {
                packageTime.gameObject.SetActive(true);
            }
        }
    }

    #region 按钮事件相关
    public void btnCallBack_GetPackage() {
        GA_Ctrl.JieSuan_GiftClick();
        GA_Ctrl.Gift_VideoWatchClick();

        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        // A click only starts the video if one is loaded; otherwise it records analytics and plays
        // the sound, nothing more.
        if (SingleClass<OS_GameManage>.Interface.IsRewardVideoAdLoaded) {
            AdMgr.Instance.ShowRewardVideoAd(onResult_GetPackage);
        }
    }

    private void onResult_GetPackage(string result) {
        // The ad result arrives as a string, and only "True" pays. Raising UpDatePackage with the
        // current id runs upDatePackageId, which sets the next wait time and restarts the
        // countdown.
        if (result.Equals("True")) {
            GA_Ctrl.RewardCount("GiftVideoWatch");
            onlineGiftImage.raycastTarget = false;
            giftGo.SetActive(false);

            BaseManage<EventManage>.Manage.InvokeEvent(EventKey.UpDatePackage, OS_User.Manage._packageId);

            OS_GemManage.Instance.onGemChange(packageAward, gemDropVec);
        }
    }

    /** 回到大厅 */
    public void btnCallBack_ReturnHall() {
        GA_Ctrl.JieSuan_GoHomeClick();

        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        // isReturn is false, so no return path is registered and this screen is not shown again
        // when that flow comes back.
        gotoUI(() => {
            BaseManage<EventManage>.Manage.InvokeEvent(EventKey.ReturnToTheHall, null);
        }, false);
    }

    /** 再来一局 */
    public void btnCallBack_restart() {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        gotoUI(() => {
            BaseManage<EventManage>.Manage.InvokeEvent(EventKey.GameEnterArena, null);
        }, false);
        GA_Ctrl.JieSuan_RestartClick();
    }

    /** 换皮肤 */
    public void btnCallBack_Skin() {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        // isReturn keeps its default of true, so closing the store or settings window comes back
        // here through gameObjShow.
        gotoUI(() => {
            WindowManage.Manage.createWindow<OS_StoreUI>(WindowID.OS_StoreUI, (storeUI) => {
                storeUI.show();
            });
        });
    }

    /** 设置 */
    public void btnCallBack_Seting() {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        gotoUI(() => {
            WindowManage.Manage.createWindow<OS_SetingUI>(WindowID.OS_SetingUI, (ws) => {
                ws.showSeting();
            });
        });
    }

    public void btnCallBack_Facebook() {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
    }

    /// <summary>
    /// Shows the hint for one second. CancelInvoke drops any pending closeHint, so a repeated press
    /// restarts the full second.
    /// </summary>
    public void btnCallBack_notAds() {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        hint.SetActive(true);
        CancelInvoke();
        Invoke("closeHint", 1.0f);
    }

    private void closeHint() {
        hint.SetActive(false);
    }
    #endregion

    /// <summary>
    /// On success, this marks ads as disabled in the game manager and hides the button. The term is
    /// reset in either case.
    /// </summary>
    private void onResulit_ads(bool resulit) {
        if (resulit) {
            SingleClass<OS_GameManage>.Interface.isNoAds = true;
            noAdsObj.SetActive(false);
        }
        noAdsLocalize.SetTerm("Clearing_Noads");
    }

    private IEnumerator changeLocalize() {
        yield return new WaitForSeconds(1.0f);
        noAdsLocalize.SetTerm("Clearing_Noads");
    }

    /** 关闭到指定,界面 */
    private void gotoUI(System.Action actionCallBack, bool isReturn = true) {
        mask.SetActive(true);
        if (isReturn) {
            WindowManage.Manage.addPreviousLayer(gameObjShow);
        }
        // The target action runs before this window is hidden.
        playFinishAnimation(anim, "Clearing", () => {
            actionCallBack();
            gameObject.SetActive(false);
        }, -1f);
    }
    /** 当返回时 */
    private void gameObjShow() {
        mask.SetActive(false);
        bool isGetAds = false;
        noAdsLocalize.SetTerm("Clearing_Noads");
        noAdsObj.SetActive(false);
        if (!isGetAds) {
            gameObject.SetActive(true);
            anim.Play("Clearing");
            plaint.SetActive(WindowManage.Manage.isShowPlaint);
            upDatePackage();
        }
    }

    /// <summary>
    /// Example for a type 2 task with param 500: an EndlessScore of 320 shows "320/500" with the
    /// bar at 0.64. A score of 520 is capped to "500/500" with the bar at 1, which also resets the
    /// counters, opens the award window and advances _taskId. A type outside 1..7 counts as 0. Once
    /// _taskId exceeds the table count, the task panel is hidden.
    /// </summary>
    private void upDateTask(ref bool isAccomplish) {
        int num = DataManage.Manage.getTable<TaskData>().table.Count;
        if (OS_User.Manage._taskId <= num) {
            challengeValue.text = string.Format("<color=#6664B3FF>{0:D}</color>/{1:D}", OS_User.Manage._taskId, num);
            TaskData data = DataManage.Manage.getTable<TaskData>().getData(OS_User.Manage._taskId);
            int value = 0;
            switch (data.type) {
                case 1:
                    value = OS_User.Manage.Task_GameNum;
                    break;
                case 2:
                    value = OS_User.Manage.EndlessScore;
                    break;
                case 3:
                    value = OS_User.Manage._arenaLevel;
                    break;
                case 4:
                    value = OS_User.Manage.UserSkinArray.Length;
                    break;
                case 5:
                    value = OS_User.Manage.SinglePassMaxNum;
                    break;
                case 6:
                    value = OS_User.Manage.RiseAgainCount;
                    break;
                case 7:
                    value = OS_User.Manage.ThroughObstacles;
                    break;
            }
            taskDescribe.SetTerm(data.task);
            // Right after an award, the new task starts at zero during this showing, even though
            // the stored value may be higher.
            value = isGetTaskAward ? 0 : value;
            isAccomplish = value >= data.param;
            value = isAccomplish ? data.param : value;
            taskValue.text = string.Format("{0:D}/{1:D}", value, data.param);
            taskBar.fillAmount = Mathf.Clamp01(value / (data.param * 1.0f));
            if (isAccomplish) {
                // Only these four counters are reset. Types 2 to 4 read values that keep their
                // totals.
                OS_User.Manage.Task_GameNum = 0;
                OS_User.Manage.SinglePassMaxNum = 0;
                OS_User.Manage.RiseAgainCount = 0;
                OS_User.Manage.ThroughObstacles = 0;
                // Registers gameObjShow so that closing the award window shows this screen again.
                WindowManage.Manage.addPreviousLayer(gameObjShow);
                WindowManage.Manage.createWindow<OS_TaskAwardUI>(WindowID.OS_TaskAwardUI, (OS_TaskAwardUI taskAwardUI) => {
                    taskAwardUI.showTaskAward(data.param, data.AwardNum, data.task);
                });
                isGetTaskAward = true;
                OS_User.Manage._taskId++;
            }
            GA_Ctrl.click_Challenge(data.id.ToString(), isAccomplish);
        } else {
            task.SetActive(false);
        }
    }
}
