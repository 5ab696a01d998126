/*
 * Holds all player progress in one shared string dictionary. Every property stores its value as
 * text, adds a default on first read and parses it with int.Parse, so a non-numeric entry throws.
 * init replaces the dictionary with what PlayerPrefsExtend loads, and saveData writes the whole
 * dictionary back. Most setters change memory only and rely on a later saveData, while a few save
 * at once. checkLoginDay resets the once-a-day flags when the calendar day changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 用户数据存储
/// </summary>
public class OS_User {
    private static OS_User _manage = null;

    private  Dictionary<string, string> _UserDic;

    public string allData = "AllData";

    /// <summary>
    /// Created on first access and shared by every caller.
    /// </summary>
    public static OS_User Manage { 
        get { 
            if (_manage == null) {
                _manage = new OS_User();
            }
            return _manage; 
        }
    }

    /// <summary>
    /// Callers should wait for callBack before reading, because anything added to the dictionary
    /// earlier is dropped when the loaded one replaces it. A null result leaves UserDic to rebuild
    /// an empty dictionary, so every property reads its default.
    /// </summary>
    public void init(Action callBack) {
        PlayerPrefsExtend.Interface.GetValue<OS_User>((param) => {
            UserDic = param;
            if ( callBack != null ) {
                callBack();
            }
        });
    }

    /// <summary>
    /// Writes the entire dictionary, so it also persists any earlier setter changes that did not
    /// save.
    /// </summary>
    public void saveData () {
        PlayerPrefsExtend.Interface.Save(UserDic);
    }



    /// <summary>
    /// On first read the count is taken from a separate PlayerPrefs key, default 0, which is then
    /// deleted; the copy in UserDic reaches storage on the next saveData. StageMaxScore,
    /// EndlessScore, _arenaLevel, skins and firstLogin move their values the same way.
    /// </summary>
    public int _gem {
        get {
            if ( !UserDic.ContainsKey( "_gem" ) ) {
                string key = "user.MCODCDDDOOP";
                string value = UnityEngine.PlayerPrefs.GetInt( key , 0 ).ToString();
                UnityEngine.PlayerPrefs.DeleteKey( key );
                UserDic.Add( "_gem" ,value);
            }
            return int.Parse(UserDic["_gem"]);
        }
        set {
            UserDic["_gem"] = value.ToString();
        }
    }

    /// <summary>
    /// Replaces the balance with value rather than adding to it, so callers pass the new total; it
    /// saves immediately.
    /// </summary>
    public void changeGem(int value) {
        _gem = value;
        saveData();
    }

    public int GameNum {
        get {
            if ( !UserDic.ContainsKey( "GameNum" ) ) {
                UserDic.Add( "GameNum" ,"0");
            }
            return int.Parse(UserDic["GameNum"]);
        }
        set {
            UserDic["GameNum"] = value.ToString();
        }
    }

    public int GameNum_Less {
        get {
            if ( !UserDic.ContainsKey( "GameNum_Less" ) ) {
                UserDic.Add( "GameNum_Less" ,"0");
            }
            return int.Parse(UserDic["GameNum_Less"]);
        }
        set {
            UserDic["GameNum_Less"] = value.ToString();
        }
    }
    //关卡累计人次


    public int GameNum_Level {
        get {
            if ( !UserDic.ContainsKey( "GameNum_Level" ) ) {
                UserDic.Add( "GameNum_Level" ,"0");
            }
            return int.Parse(UserDic["GameNum_Level"]);
        }
        set {
            UserDic["GameNum_Level"] = value.ToString();
        }
    }

    //关卡中最高纪录
    public int StageMaxScore {
        get {
            if ( !UserDic.ContainsKey( "StageMaxScore" ) ) {
                string key = "user.OBBGEJDOLBP";
                string value = UnityEngine.PlayerPrefs.GetInt( key , 0 ).ToString();
                UnityEngine.PlayerPrefs.DeleteKey( key );
                UserDic.Add( "StageMaxScore" ,value);
            }
            return int.Parse(UserDic["StageMaxScore"]);
        }
        set {
            UserDic["StageMaxScore"] = value.ToString();
        }
    }

    //無尽中最高纪录
    public int EndlessScore {
        get {
            if ( !UserDic.ContainsKey( "EndlessScore" ) ) {
                string key = "user.BAOLKJNHPEM";
                string value = UnityEngine.PlayerPrefs.GetInt( key , 0 ).ToString();
                UnityEngine.PlayerPrefs.DeleteKey( key );
                UserDic.Add( "EndlessScore" ,value);
            }
            return int.Parse(UserDic["EndlessScore"]);
        }
        set {
            UserDic["EndlessScore"] = value.ToString();
        }
    }


    /// <summary>
    /// Defaults to 1 when the separate key is absent, and unlike most fields its setter saves at
    /// once.
    /// </summary>
    public int _arenaLevel {
        get {
            if ( !UserDic.ContainsKey( "_arenaLevel" ) ) {
                string key = "user.ENMMODDGNLL";
                string value = UnityEngine.PlayerPrefs.GetInt( key , 1 ).ToString();
                UnityEngine.PlayerPrefs.DeleteKey( key );
                UserDic.Add( "_arenaLevel" ,value);
            }
            return int.Parse(UserDic["_arenaLevel"]);
        }
        set {
            UserDic["_arenaLevel"] = value.ToString();
            saveData();
        }
    }

    /// <summary>
    /// Defaults to skin 3001, the same id skins starts with, so a new player owns the skin in use;
    /// the setter saves at once.
    /// </summary>
    public int _useSkin {
        get {
            if ( !UserDic.ContainsKey( "_useSkin" ) ) {
                UserDic.Add( "_useSkin" ,"3001");
            }
            return int.Parse(UserDic["_useSkin"]);
        }
        set {
            UserDic["_useSkin"] = value.ToString();
            saveData();
        }
    }

    /// <summary>
    /// Owned skin ids joined with '+', for example "3001+3005".
    /// </summary>
    public string skins {
        get {
            if ( !UserDic.ContainsKey( "skins" ) ) {
                string key = "user.PGECHHLCICE";
                string value = UnityEngine.PlayerPrefs.GetString( key , "3001" );
                UnityEngine.PlayerPrefs.DeleteKey( key );
                UserDic.Add( "skins" ,value);
            }
            return UserDic["skins"];
        }
        set {
            UserDic["skins"] = value;
        }
    }

    public int[] UserSkinArray {
        get {
            // Spaces are turned into '+' and written back to skins, so "3001 3005" is stored as
            // "3001+3005". Empty pieces from doubled or edge separators are skipped, so
            // "3001++3005" gives [3001, 3005].
            skins = skins.Replace( ' ' , '+' );
            string[] skinIds = skins.Split( '+' );
            List<int> idList = new List<int>();
            for ( int i = 0; i < skinIds.Length; i++ ) {
                if ( !string.IsNullOrEmpty( skinIds[i] ) ) {
                    idList.Add( int.Parse( skinIds[i] ) );
                }
            }
            return idList.ToArray();
        }
    }

    /// <summary>
    /// Each UserSkinArray access parses skins again. A new id is appended, so addSkin(3005) on
    /// "3001" gives "3001+3005", while an owned id changes nothing; nothing is saved here.
    /// </summary>
    public void addSkin ( int skinId ) {
        bool isNew = true;
        for ( int i = 0; i < UserSkinArray.Length; i++ ) {
            if ( UserSkinArray[i].Equals( skinId ) ) {
                isNew = false;
                break;
            }
        }
        if ( isNew ) {
            skins += "+" + skinId;
        }
    }

    public string DailyBonusTime {
        get {
            if ( !UserDic.ContainsKey( "DailyBonusTime" ) ) {
                UserDic.Add( "DailyBonusTime" ,string.Empty);
            }
            return UserDic["DailyBonusTime"];
        }
        set {
            UserDic["DailyBonusTime"] = value;
        }
    }

    /// <summary>
    /// Stores now plus cdTime seconds as a DateTime string in the current culture. The hall
    /// countdown parses it back with Convert.ToDateTime, so writing and reading must share a
    /// culture. Example: cdTime 3600 at 12:00 stores 13:00 that day.
    /// </summary>
    public void setDailyBonusTime ( float cdTime ) {
        DailyBonusTime = DateTime.Now.AddSeconds( cdTime ).ToString();
    }

    /// <summary>
    /// Sign-in day, starting at 1; the hall keeps the sign-in entry while it is 7 or less.
    /// </summary>
    public int _dailyBonusId {
        get {
            if ( !UserDic.ContainsKey( "_dailyBonusId" ) ) {
                UserDic.Add( "_dailyBonusId" ,"1");
            }
            return int.Parse(UserDic["_dailyBonusId"]);
        }
        set {
            UserDic["_dailyBonusId"] = value.ToString();
        }
    }

    public string PackageTime {
        get {
            if ( !UserDic.ContainsKey( "PackageTime" ) ) {
                UserDic.Add( "PackageTime" ,string.Empty);
            }
            return UserDic["PackageTime"];
        }
        set {
            UserDic["PackageTime"] = value;
        }
    }

    public int _packageId {
        get {
            if ( !UserDic.ContainsKey( "_packageId" ) ) {
                UserDic.Add( "_packageId" ,"0");
            }
            return int.Parse(UserDic["_packageId"]);
        }
        set {
            UserDic["_packageId"] = value.ToString();
        }
    }
    /// <summary>
    /// Advances _packageId, starts a cooldown of cdTime seconds and saves; checkLoginDay sets
    /// _packageId back to 1 on a new day.
    /// </summary>
    public void setPackageTime ( float cdTime ) {
        _packageId++;
        PackageTime = DateTime.Now.AddSeconds( cdTime ).ToString();

        saveData();
    }

    public int _taskId {
        get {
            if ( !UserDic.ContainsKey( "_taskId" ) ) {
                UserDic.Add( "_taskId" ,"1");
            }
            return int.Parse(UserDic["_taskId"]);
        }
        set {
            UserDic["_taskId"] = value.ToString();
        }
    }

    /// <summary>
    /// Set to 5 by checkLoginDay on the very first run.
    /// </summary>
    public int _gameIntervalNum {
        get {
            if ( !UserDic.ContainsKey( "_gameIntervalNum" ) ) {
                UserDic.Add( "_gameIntervalNum" ,"0");
            }
            return int.Parse(UserDic["_gameIntervalNum"]);
        }
        set {
            UserDic["_gameIntervalNum"] = value.ToString();
        }
    }

    public int RefreshRecord {
        get {
            if ( !UserDic.ContainsKey( "RefreshRecord" ) ) {
                UserDic.Add( "RefreshRecord" ,"0");
            }
            return int.Parse(UserDic["RefreshRecord"]);
        }
        set {
            UserDic["RefreshRecord"] = value.ToString();
        }
    }

    //單個玩家最大進度
    public int SinglePassMaxNum {
        get {
            if ( !UserDic.ContainsKey( "SinglePassMaxNum" ) ) {
                UserDic.Add( "SinglePassMaxNum" ,"0");
            }
            return int.Parse(UserDic["SinglePassMaxNum"]);
        }
        set {
            UserDic["SinglePassMaxNum"] = value.ToString();
        }
    }

    public int RiseAgainCount {
        get {
            if ( !UserDic.ContainsKey( "RiseAgainCount" ) ) {
                UserDic.Add( "RiseAgainCount" ,"0");
            }
            return int.Parse(UserDic["RiseAgainCount"]);
        }
        set {
            UserDic["RiseAgainCount"] = value.ToString();
        }
    }

    //累積穿越障礙數
    public int ThroughObstacles {
        get {
            if ( !UserDic.ContainsKey( "ThroughObstacles" ) ) {
                UserDic.Add( "ThroughObstacles" ,"0");
            }
            return int.Parse(UserDic["ThroughObstacles"]);
        }
        set {
            UserDic["ThroughObstacles"] = value.ToString();
        }
    }

    public string loginTime {
        get {
            if ( !UserDic.ContainsKey( "loginTime" ) ) {
                UserDic.Add( "loginTime" , string.Empty );
            }
            return UserDic["loginTime"];
        }
        set {
            UserDic["loginTime"] = value;
        }
    }

    public void checkLoginDay () {
        // On the first run ever, it records now and sets _gameIntervalNum to 5.
        if ( string.IsNullOrEmpty( loginTime ) ) {
            _gameIntervalNum = 5;
            loginTime = DateTime.Now.ToString();
        } else {
            DateTime current = Convert.ToDateTime( loginTime );
            DateTime next = DateTime.Now;
            // The next > current check keeps a clock set backwards from refreshing or resetting
            // anything. loginTime moves forward to every later start, so the day check below
            // clears the daily flags once per new day.
            if ( next > current ) {
                loginTime = DateTime.Now.ToString();
                // A different day-of-month or month counts as a new day and clears the daily
                // flags, so ToDayIsShowPraise and each ForEveryDay check read true again.
                if ( next.Day != current.Day || next.Month != current.Month ) {
                    //每日禮包
                    _packageId = 1;
                    //當天是否已評星
                    _ToDayIsShowPraise = 0;
                    //每天第一次死亡
                    _firstDieForEveryDay = 0;
                    //每天刷新记录
                    _refreshRecordForEveryDay = 0;

                }
            }
        }

        saveData();
    }

    public int _refusedToNumber {
        get {
            if ( !UserDic.ContainsKey( "_refusedToNumber" ) ) {
                UserDic.Add( "_refusedToNumber" ,  "0" );
            }
            return int.Parse(UserDic["_refusedToNumber"]);
        }
        set {
            UserDic["_refusedToNumber"] = value.ToString();
        }
    }


    /// <summary>
    /// True while the stored number is 0. Any assignment, true or false, stores 1000 and saves, so
    /// setting it marks it done for today. The stored default is 1000, so it stays false until
    /// checkLoginDay first resets it on a new day.
    /// </summary>
    public bool ToDayIsShowPraise {
        get {
            return _ToDayIsShowPraise == 0;
        }
        set {
            _ToDayIsShowPraise = 1000;
            saveData();
        }
    }

    public int _ToDayIsShowPraise {
        get {
            if ( !UserDic.ContainsKey( "_ToDayIsShowPraise" ) ) {
                UserDic.Add( "_ToDayIsShowPraise" , "1000" );
            }
            return int.Parse( UserDic["_ToDayIsShowPraise"] );
        }
        set {
            UserDic["_ToDayIsShowPraise"] = value.ToString();
        }
    }

    /// <summary>
    /// Same pattern: true while firstLogin is 0, its default, and any assignment stores 1000 and
    /// saves.
    /// </summary>
    public bool isFirstLogin {
        get {
            return firstLogin == 0;
        }
        set {
            firstLogin = 1000;
            saveData();
        }
    }

    public int firstLogin {
        get {
            if ( !UserDic.ContainsKey( "firstLogin" ) ) {
                string key = "user.JNHFMMCDBMK";
                string value = UnityEngine.PlayerPrefs.GetInt( key , 0 ).ToString();
                UnityEngine.PlayerPrefs.DeleteKey( key );
                UserDic.Add( "firstLogin" ,value  );
            }
            return int.Parse( UserDic["firstLogin"] );
        }
        set {
            UserDic["firstLogin"] = value.ToString();
        }
    }

    /// <summary>
    /// Same pattern with default 0, so it is true until first set; checkLoginDay clears it on a new
    /// day.
    /// </summary>
    public bool firstDieForEveryDay {
        get {
            return _firstDieForEveryDay==0;
        }
        set {
            _firstDieForEveryDay = 1000;
            saveData();
        }
    }

    public int _firstDieForEveryDay {
        get {
            if ( !UserDic.ContainsKey( "_firstDieForEveryDay" ) ) {
                UserDic.Add( "_firstDieForEveryDay" , "0" );
            }
            return int.Parse( UserDic["_firstDieForEveryDay"] );
        }
        set {
            UserDic["_firstDieForEveryDay"] = value.ToString();
        }
    }

    /// <summary>
    /// Same pattern, but its setter does not save, so the mark persists only with a later saveData.
    /// </summary>
    public bool refreshRecordForEveryDay {
        get {
            return _refreshRecordForEveryDay == 0;
        }
        set {
            _refreshRecordForEveryDay = 1000;
        }
    }

    public int _refreshRecordForEveryDay {
        get {
            if ( !UserDic.ContainsKey( "_refreshRecordForEveryDay" ) ) {
                UserDic.Add( "_refreshRecordForEveryDay" , "0" );
            }
            return int.Parse( UserDic["_refreshRecordForEveryDay"] );
        }
        set {
            UserDic["_refreshRecordForEveryDay"] = value.ToString();
        }
    }

    public int PreviousRecord {
        get {
            if ( !UserDic.ContainsKey( "PreviousRecord" ) ) {
                UserDic.Add( "PreviousRecord" , "0" );
            }
            return int.Parse( UserDic["PreviousRecord"] );
        }
        set {
            UserDic["PreviousRecord"] = value.ToString();
        }
    }

    /// <summary>
    /// Used as the drag rotation speed by OS_RotateManage. A stored 0 still yields 5, and the
    /// setter saves.
    /// </summary>
    public int Operate {
        get {
            if ( _Operate == 0 ) {
                return 5;
            }

            return _Operate;
        }
        set {
            _Operate = value;
            saveData();
        }
    }
    public int _Operate {
        get {
            if ( !UserDic.ContainsKey( "_Operate" ) ) {
                UserDic.Add( "_Operate" , "5" );
            }
            return int.Parse( UserDic["_Operate"] );
        }
        set {
            UserDic["_Operate"] = value.ToString();
        }
    }

    //今日对局数
    public int Task_GameNum {
        get {
            if ( !UserDic.ContainsKey( "Task_GameNum" ) ) {
                UserDic.Add( "Task_GameNum" , "0" );
            }
            return int.Parse( UserDic["Task_GameNum"] );
        }
        set {
            UserDic["Task_GameNum"] = value.ToString();
        }
    }

    public string UserLanguage {
        get {
            if ( !UserDic.ContainsKey( "UserLanguage" ) ) {
                UserDic.Add( "UserLanguage" , string.Empty );
            }
            return UserDic["UserLanguage"] ;
        }
        set {
            UserDic["UserLanguage"] = value;
        }
    }



    /// <summary>
    /// Rebuilt empty whenever it is null, including after init assigns a null load result.
    /// </summary>
    public Dictionary<string, string> UserDic {
        get {
            if (_UserDic == null) {
                _UserDic = new Dictionary<string, string>();
            }
            return _UserDic;
        }
        set {
            _UserDic = value;
        }
    }
}
