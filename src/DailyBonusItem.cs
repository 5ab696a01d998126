/*
 * One slot in the daily login bonus list. init finds the child objects "Received", "Receive" and
 * "Award", shows the award amount, and stores the owner's callback. The owning window then calls
 * updateState, which compares the slot's id with the user's current bonus id. Pressing the
 * "Receive" button marks the slot as taken and passes the slot's data and local position back to
 * the owner.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyBonusItem : MonoBehaviour {
    private GameObject received;

    private GameObject receive;

    private LoginPackData packData;

    private Text award;

    private System.Action<LoginPackData, Vector2> actionCallBack;

    private GiftState _giftState;

    /// <summary>
    /// Each state shows at most one object: AbleToGet shows only "Receive", AlreadyGet shows only
    /// "Received", and NotGet hides both. The backing field is written after the switch, so a value
    /// outside these three leaves both objects as they were.
    /// </summary>
    private GiftState giftState {
        get {
            return _giftState;
        }
        set {
            switch (value) {
                case GiftState.AbleToGet:
                    receive.SetActive(true);
                    received.SetActive(false);
                    break;
                case GiftState.AlreadyGet:
                    receive.SetActive(false);
                    received.SetActive(true);
                    break;
                case GiftState.NotGet:
                    receive.SetActive(false);
                    received.SetActive(false);
                    break;
            }
            _giftState = value;
        }
    }

    public void init(LoginPackData data, System.Action<LoginPackData, Vector2> actionCallBack) {
        // received works as an "already initialized" flag. A second call finds it set and does
        // nothing, so the first data and callback stay and the click listener is not added twice.
        if (received == null) {
            packData = data;
            received = transform.Find("Received").gameObject;
            receive = transform.Find("Receive").gameObject;
            award = transform.Find("Award").GetComponent<Text>();
            award.text = packData.AwardNum + string.Empty;
            Button btn = receive.GetComponent<Button>();
            btn.onClick.AddListener(btnCallBack_Get);
            this.actionCallBack = actionCallBack;
        }
    }

    #region 按钮事件相关
    private void btnCallBack_Get() {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        // The state is set before the callback, so the slot already shows as taken when the owner
        // refreshes every slot.
        giftState = GiftState.AlreadyGet;

        if (actionCallBack != null) {
            actionCallBack(packData, transform.localPosition);
        }
    }
    #endregion

    public void updateState(bool isCanGetGift) {
        // Example with a current bonus id of 3: slot 3 becomes AbleToGet only when isCanGetGift is
        // true, and NotGet otherwise. Slots 1 and 2 show AlreadyGet, and slots 4 and up show
        // NotGet.
        if (packData.id.Equals(OS_User.Manage._dailyBonusId)) {
            if (isCanGetGift) {
                giftState = GiftState.AbleToGet;
            } else {
                giftState = GiftState.NotGet;
            }
        } else if (packData.id < OS_User.Manage._dailyBonusId) {
            giftState = GiftState.AlreadyGet;
        } else {
            giftState = GiftState.NotGet;
        }
    }
}
