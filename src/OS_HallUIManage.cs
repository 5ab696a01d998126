/*
 * Drives the hall screen's daily sign-in entry. init shows the hall and refreshes the entry
 * without advancing it, while the UpDateDailyBonus event advances the day counter in OS_User and
 * stores the next countdown from the LoginPackData table. While the counter is 7 or less, the
 * sign-in button stays visible and a coroutine broadcasts the remaining seconds once per second.
 * It then opens the daily bonus window and hides the hall, which the registered previous-layer
 * callback restores.
 */
using UnityEngine;

public  class OS_HallUIManage: MonoBehaviour {
    private OS_HallUI _hallUI;

    private OS_HallUI hallUI {
        get {
            if ( _hallUI == null ) {
                _hallUI = transform.Find( "HallUI" ).GetComponent<OS_HallUI>();
            }
            return _hallUI;
        }
    }

    private GameObject _signGo;
    private GameObject signGo {
        get {
            if ( _signGo == null ) {
                _signGo = hallUI.transform.Find( "btns/1" ).gameObject;
            }
            return _signGo;
        }
    }

    void Start () {
        // Registered in Start, so events raised before this component's first frame are not
        // received.
        EventManage.Manage.AddEventListener( EventKey.UpDateDailyBonus, UpDateDailyBonus );
    }

    public void init () {
        gameObject.SetActive( true );
        hallUI.init();
        UpDateDailyBonus( 0 );
    }

    public void resetHall () {
        hallUI.returnCallBack();
    }

    private void UpDateDailyBonus ( object obj ) {
        // The payload must be a boxed int, and ids above 7 are ignored. Example: id 3 advances the
        // counter and sets the countdown from table row 4, while id 7 clamps its row 8 down to 7.
        int id = (int) obj;
        if ( id > 7 ) {
            return;
        }

        if ( id > 0 ) {
            OS_User.Manage._dailyBonusId++;
            int nt = id + 1;
            nt = Mathf.Clamp( nt,1,7 );
            LoginPackData loginPackData = DataManage.Manage.getTable<LoginPackData>().getData( nt );
            OS_User.Manage.setDailyBonusTime( loginPackData.waitTime );
        }

        signGo.SetActive( OS_User.Manage._dailyBonusId <= 7 );
        if ( OS_User.Manage._dailyBonusId <= 7 ) {
            StopCoroutine( "upDateDailyBonusTime" );
            StartCoroutine( "upDateDailyBonusTime" );
        }
    }

    private System.Collections.IEnumerator upDateDailyBonusTime () {
        // On day 1 the countdown is skipped and the window opens straight away.
        if ( !OS_User.Manage._dailyBonusId.Equals( 1 ) ) {
            System.DateTime readyTime = System.Convert.ToDateTime( OS_User.Manage.DailyBonusTime );
            System.DateTime now = System.DateTime.Now;
            System.TimeSpan ts1 = new System.TimeSpan( readyTime.Ticks );
            System.TimeSpan ts2 = new System.TimeSpan( now.Ticks );
            System.TimeSpan tsSub = ts1.Subtract( ts2 ).Duration();
            int seconds = (int) tsSub.TotalSeconds;

            while ( seconds > 0 && now < readyTime ) {
                EventManage.Manage.InvokeEvent( EventKey.UpDateDailyBonusTime , seconds );
                yield return new WaitForSeconds( 1 );
                seconds--;
            }
        }
        WindowManage.Manage.addPreviousLayer( () => {
            hallUI.returnCallBack();
        } );
        WindowManage.Manage.createWindow<OS_DailyBonusUI>( WindowID.OS_DailyBonusUI , (OS_DailyBonusUI dailyBonusUI) => {
            dailyBonusUI.canGetGift();
            dailyBonusUI.show( false );
        } );
        hallUI.gameObject.SetActive( false );
    }
}
