/*
 * Offers a revive after a run ends. show fills in the best score, the current score and, in stage
 * mode only, the level progress. It then starts a countdown that drains the ring image over about
 * ten seconds. Continue sets isWatching, which stops the countdown; the ad result then raises
 * GameContinue on success or GameClearing otherwise. If the countdown runs out or Back is pressed,
 * GameClearing is raised and the window closes.
 */
using I2.Loc;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class OS_RiseAgainUI : GameWindow
{
    private Text maxScore;
    private Text score;
    private Image biosphere;
    private GameObject progressbar;
    private Image bar;
    private Text level;
    private Text completed;
    private RectTransform content;

    /// <summary>
    /// True once a reward video has been requested; it ends the countdown without closing the
    /// window.
    /// </summary>
    private bool isWatching;

    public OS_RiseAgainUI() { }

    //初始化
    public override void init()
    {
        maxScore = transform.Find("MaxScore/Text").GetComponent<Text>();
        score = transform.Find("Score").GetComponent<Text>();
        biosphere = transform.Find("Content/Image").GetComponent<Image>();
        progressbar = transform.Find("content/Progressbar").gameObject;
        bar = progressbar.transform.Find("bar").GetComponent<Image>();
        level = progressbar.transform.Find("Level/Text").GetComponent<Text>();
        completed = progressbar.transform.Find("completed/Text").GetComponent<Text>();
        content = transform.Find("content") as RectTransform;

        if (FullScreenAdaptation.Manage.isFullScreen)
        {
            onFullScreenAdaptation();
        }

        Button btnContinue = transform.Find("Continue").GetComponent<Button>();
        btnContinue.onClick.AddListener(btnCallBack_Continue);
        Button btnBack = transform.Find("CloseBtn").GetComponent<Button>();
        btnBack.onClick.AddListener(btnCallBack_Back);
    }

    private void onFullScreenAdaptation()
    {
        var anchoredPosition = content.anchoredPosition;
        // Moves the content panel 50 units down on full-screen layouts.
        anchoredPosition.y -= 50;
        content.anchoredPosition = anchoredPosition;
    }

    public void show(float fillAmount)
    {
        if (OS_ArenaManage.Manage.CurrentArenaType.Equals(ArenaType.StageMode))
        {
            maxScore.text = OS_User.Manage.StageMaxScore + string.Empty;
            bar.fillAmount = fillAmount;
            level.text = string.Empty + OS_User.Manage._arenaLevel;
            // The percentage is truncated, not rounded: a fillAmount of 0.456 shows "45%".
            completed.text = (int)(fillAmount * 100) + "%";

            progressbar.SetActive(true);
        }
        else
        {
            maxScore.text = OS_User.Manage.EndlessScore + string.Empty;
            progressbar.SetActive(false);
        }
        score.text = OS_GameManage.Interface.PlayScore + string.Empty;
        this.gameObject.SetActive(true);
        StartCoroutine(toDecrease());
    }

    public void btnCallBack_Continue()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        isWatching = true;
        GA_Ctrl.Fuhuo_VideoWatchClick();
        AdMgr.Instance.ShowRewardVideoAd(onResult_Again);
    }
    IEnumerator toDecrease()
    {
        isWatching = false;
        biosphere.fillAmount = 1;
        // Starting at 0 lets the tick sound play on the first pass, once more than a second has
        // passed since startup. Later ticks come about once a second.
        float startTime = 0f;
        while (biosphere.fillAmount > 0 && !isWatching)
        {
            if (Time.realtimeSinceStartup - startTime > 1)
            {
                startTime = Time.realtimeSinceStartup;
                SoundManager.Manage.playEffectById((int)SoundClip.Restar);
            }

            // Removes a tenth of the frame time each frame, so a full ring empties in roughly ten
            // seconds.
            biosphere.fillAmount -= Time.deltaTime / 10;
            yield return new WaitForEndOfFrame();
        }

        if (!isWatching)
        {
            btnCallBack_Back();
        }
    }

    public void btnCallBack_Back()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        BaseManage<EventManage>.Manage.InvokeEvent(EventKey.GameClearing, null);
        closeWindow();
    }

    private void onResult_Again(string result)
    {
        // A result that arrives after the window has closed is ignored, so no event is raised for
        // it.
        if (this.gameObject.activeSelf)
        {
            if (result.Equals("True"))
            {
                GA_Ctrl.RewardCount("ReviveVideoWatch");
                BaseManage<EventManage>.Manage.InvokeEvent(EventKey.GameContinue, null);
                closeWindow();
            }
            else
            {
                BaseManage<EventManage>.Manage.InvokeEvent(EventKey.GameClearing, null);
                closeWindow();
            }
        }
    }

    private void closeWindow()
    {
        // Deactivating the object also stops the countdown coroutine if it is still running.
        this.gameObject.SetActive(false);
    }
}
