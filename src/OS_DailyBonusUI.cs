/*
 * Window listing the daily login bonuses. init attaches a DailyBonusItem to each child of
 * "Centre/Content" and listens for UpDateDailyBonusTime to show the remaining time. canGetGift
 * opens the current day's slot, and show refreshes every slot and the back button. Claims arrive
 * in getGift, which pays gems and closes the window after the gem animation.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class OS_DailyBonusUI : GameWindow {
    private Text remainingTime;

    private GameObject backGo;

    private DailyBonusItem[] bonusArray;

    private bool _isCanGetGift = false;

    private bool isCanGetGift {
        get {
            return _isCanGetGift;
        }
        set {
            _isCanGetGift = value;
        }
    }

    public override void init() {
        Transform content = transform.Find("Centre/Content");
        bonusArray = new DailyBonusItem[content.childCount];
        // Child order decides the data: child i gets LoginPackData row i + 1, so the first child
        // is row 1.
        for (int i = 0; i < content.childCount; i++) {
            DailyBonusItem createItem = content.GetChild(i).gameObject.AddComponent<DailyBonusItem>();
            LoginPackData data = DataManage.Manage.getTable<LoginPackData>().getData(i + 1);
            createItem.init(data, getGift);

            bonusArray[i] = createItem;
        }

        remainingTime = transform.Find("Centre/RemainingTime/Text (1)/Text").GetComponent<Text>();

        backGo = transform.Find("Centre/backBtn").gameObject;
        Button back = backGo.GetComponent<Button>();
        back.onClick.AddListener(btnCallBack_Close);

        BaseManage<EventManage>.Manage.AddEventListener(EventKey.UpDateDailyBonusTime, upDateTime);
    }

    public void show(bool isShowBack) {
        changeGiftState();
        backGo.SetActive(isShowBack);
        gameObject.SetActive(true);
    }

    private void upDateTime(object obj) {
        int seconds = (int)obj;
        // The event value is in seconds; for example, 3661 displays as "01:01:01".
        System.TimeSpan t = new System.TimeSpan(0, 0, seconds);
        remainingTime.text = t.ToString();
    }

    /// <summary>
    /// Only sets the flag; the slots pick it up on the next changeGiftState call, from show or
    /// getGift.
    /// </summary>
    public void canGetGift(){
        upDateTime(0);
        isCanGetGift = true;
    }

    private void changeGiftState() {
        for (int i = 0; i < bonusArray.Length; i++) {
            bonusArray[i].updateState(isCanGetGift);
        }
    }

    private void getGift(LoginPackData data, Vector2 vec) {
        GA_Ctrl.click_Signin(true);
        // The flag is cleared before UpDateDailyBonus is raised and the slots are refreshed, so
        // the refresh shows no slot as claimable. The gem drop starts 5 units below the slot, and
        // the window closes only once the gem animation ends.
        isCanGetGift = false;
        BaseManage<EventManage>.Manage.InvokeEvent(EventKey.UpDateDailyBonus, data.id);
        changeGiftState();
        vec.y -= 5.0f;
        OS_GemManage.Instance.onGemChange(data.AwardNum, vec);

        OS_GemManage.Instance.addPlayEndEvent(()=> {
            WindowManage.Manage.onReturnToThePreviousLayer();
            gameObject.SetActive(false);
        });
    }

    #region 按钮事件相关
    public void btnCallBack_Close() {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        WindowManage.Manage.onReturnToThePreviousLayer();
        gameObject.SetActive(false);
    }
    #endregion
}
