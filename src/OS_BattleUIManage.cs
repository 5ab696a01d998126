/*
 * Shows the current score, the best score and one bar. The bar means level progress in stage mode
 * and energy in endless mode, and is updated through EventManage events subscribed in Awake. init
 * lays the screen out for the current arena mode and relies on the children Awake cached.
 */
using UnityEngine;
using UnityEngine.UI;

public class OS_BattleUIManage : MonoBehaviour {
    private Transform mainUI;
    private Text currentScore;
    private Text bestScore;
    private Image bar;
    private Text currentLevel;
    private Image mask;
    private Transform guidance;
    private Transform levelObj;
    private GameObject energyObj;
    private RectTransform content;

    private void Awake() {
        mainUI = transform.Find("Main");
        content = transform.Find("Main/Content") as RectTransform;
        currentScore = content.Find("CurrentScore").GetComponent<Text>();
        bestScore = content.Find("BestScore/Text").GetComponent<Text>();
        bar = content.Find("Progressbar/bar").GetComponent<Image>();
        currentLevel = content.Find("Level/Text").GetComponent<Text>();
        mask = transform.GetComponent<Image>();
        guidance = transform.Find("Main/Guidance");
        levelObj = content.Find("Level");
        energyObj = content.Find("Energy").gameObject;

        BaseManage<EventManage>.Manage.AddEventListener(EventKey.PlayScoreChange, upDateScore);
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.PlayEnergyChange, upDateEnergy);
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.ThroughCheckPoint, upDateProgress);

        if (BaseManage<FullScreenAdaptation>.Manage.isFullScreen) onFullScreenAdaptation();
    }

    /// <summary>
    /// In full-screen layouts the content panel moves down 50 units.
    /// </summary>
    private void onFullScreenAdaptation() {
        Vector2 v2 = content.anchoredPosition;
        v2.y -= 50;
        content.anchoredPosition = v2;
    }

    public void init() {
        gameObject.SetActive(true);
        mainUI.gameObject.SetActive(true);
        levelObj.gameObject.SetActive(false);
        energyObj.SetActive(false);
        bar.fillAmount = 0;
        // Stage mode shows the level and the stage best and primes the progress bar. Endless mode
        // shows energy and the endless best.
        if (OS_ArenaManage.Manage.CurrentArenaType.Equals(ArenaType.StageMode)) {
            levelObj.gameObject.SetActive(true);
            currentLevel.text = OS_User.Manage._arenaLevel+string.Empty;
            bestScore.text = OS_User.Manage.StageMaxScore+string.Empty;
            // Starts one below the current tier; the call below adds one back, so tier 3 shows
            // as 3 passes.
            barValue = OS_ArenaManage.Manage.CurrentTier - 1;
            upDateProgress(null);
        } else {
            energyObj.SetActive(true);
            bestScore.text = OS_User.Manage.EndlessScore+string.Empty;
        }
        showMask(false);
    }

    private void upDateScore(object obj) {
        currentScore.text = obj.ToString();
    }

    private float barValue;

    private void upDateProgress(object obj) {
        if (OS_ArenaManage.Manage.CurrentArenaType.Equals(ArenaType.StageMode)) {
            barValue++;
            // Fill is passes divided by ToPoint minus 1, clamped to 0..1. With ToPoint 11 and
            // barValue 4 the bar is 0.4 full.
            bar.fillAmount = Mathf.Clamp01(barValue/(OS_ArenaManage.Manage.ToPoint-1));
            // The guide hides itself once more than three passes are counted.
            if (guidance.gameObject.activeSelf && barValue > 3) guidance.gameObject.SetActive(false);
        }
    }

    private void upDateEnergy(object obj) {
        // The event carries a 0..1 fraction, written straight into the shared bar.
        float targetAmount = (float)obj;
        bar.fillAmount = targetAmount;
    }

    public void doRiseAgain() {
        // The revive window receives the bar's current fill, whichever meaning it has in this
        // mode.
        WindowManage.Manage.createWindow<OS_RiseAgainUI>(WindowID.OS_RiseAgainUI, riseAgainUI=>{
            riseAgainUI.show(bar.fillAmount);
        });
    }

    /// <summary>
    /// The shown mask is translucent black; the hidden mask is fully transparent white.
    /// </summary>
    public void showMask(bool isShow) {
        if (isShow) {
            mask.color = new Color(0, 0, 0, 0.43137254901960786f);
        } else {
            mask.color = new Color(1, 1, 1, 0);
        }
    }

    public void showGuidance() {
        guidance.gameObject.SetActive(true);
    }

    public void hideGuidance() {
        guidance.gameObject.SetActive(false);
    }

    public void hideMain() {
        mainUI.gameObject.SetActive(false);
    }

    public void showMain() {
        mainUI.gameObject.SetActive(true);
    }
}
