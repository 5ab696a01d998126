/*
 * Lazily created singleton that expands level layout tables into checkpoint entries keyed 1..N and
 * spawns one building per tier as CreateCheckPoint events arrive. Setting the arena type picks the
 * layout: the table row count for endless mode, or the user's stage for stage mode. Live buildings
 * sit in surviveBuildingDic keyed by tier. Clearing one advances CurrentTier and cascades to any
 * lower tier left behind, requesting a new checkpoint each time. reset must run before any
 * building is spawned, because clearingSurvive creates that dictionary and reset zeroes the
 * counters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class OS_ArenaManage {
    private Transform _allBuilding;

    public Transform AllBuilding {
        get {
            if (_allBuilding == null) {
                _allBuilding = GameObject.Find ("GameWorld/All/AllBuilding").transform;
            }
            return _allBuilding;
        }
    }

    private Transform _terraceCemetery;

    public Transform terraceCemetery {
        get {
            if (_terraceCemetery == null) {
                _terraceCemetery = GameObject.Find ("GameWorld/All/TerraceCemetery").transform;
            }
            return _terraceCemetery;
        }
    }

    /// <summary>
    /// Tier to building; stays null until clearingSurvive runs.
    /// </summary>
    public Dictionary<int, OS_Building> surviveBuildingDic;
    /// <summary>
    /// Starts at 0; setArenaLevel rebuilds the checkpoint list only when the id differs from this
    /// one.
    /// </summary>
    private int lastArenaLevel;
    private int _fraction;

    public int fraction {
        get { return _fraction; }
        private set {
            _fraction = value;
        }
    }

    /// <summary>
    /// 层数
    /// </summary>

    public int CurrentTier = 1;

    /// <summary>
    /// 记录还剩下多少建筑
    /// </summary>
    private int CheckPointTier;

    /// <summary>
    /// Set from the PlayDie event payload and used as the revive position and the building that
    /// onContinue rebuilds.
    /// </summary>
    private OS_Building currentBuilding;

    public float getContinuePoint {
        get {
            if (currentBuilding != null)
                return currentBuilding.transform.position.y;
            else
                return 0;
        }
    }

    /// <summary>
    /// Buildings created at a tier up to this value are converted with changeType as soon as they
    /// spawn.
    /// </summary>
    private int ChangeTypeMaxLevel;

    private Dictionary<int, CheckPointData> checkPointDic;
    /// <summary>
    /// Counts checkpoint entries including repeats added by saveArenaData.
    /// </summary>
    public int ToPoint { get { return checkPointDic.Count; } }
    private static OS_ArenaManage _Manage = null;

    public static OS_ArenaManage Manage {
        get {
            if (_Manage == null) {
                _Manage = new OS_ArenaManage ();
            }
            return _Manage;
        }
    }

    /// <summary>
    /// The PlayDie handler casts its payload to OS_Building, so that event must carry the building.
    /// </summary>
    private OS_ArenaManage () {
        BaseManage<EventManage>.Manage.AddEventListener (EventKey.CreateCheckPoint, createCheckPoint);
        BaseManage<EventManage>.Manage.AddEventListener (EventKey.PlayDie, (obj) => {
            currentBuilding = (OS_Building) obj;
        });
        BaseManage<EventManage>.Manage.AddEventListener (EventKey.ChangeBuildingType, changeBuildingType);
        checkPointDic = new Dictionary<int, CheckPointData> ();
    }

    private ArenaType _currentArenaType;

    public ArenaType CurrentArenaType {
        get {
            return _currentArenaType;
        }
        // The type is stored before setArenaLevel runs, because setArenaLevel reads
        // CurrentArenaType to decide on clamping.
        private set {
            _currentArenaType = value;
            switch (value) {
                case ArenaType.EndlessMode:
                    setArenaLevel (DataManage.Manage.getTable<ArenaLayoutData> ().table.Count);
                    break;
                case ArenaType.StageMode:
                    setArenaLevel (OS_User.Manage._arenaLevel);
                    break;
            }
        }
    }

    public void setArenaType (ArenaType type) {
        CurrentArenaType = type;
    }

    /// <summary>
    /// 重置
    /// </summary>
    public void reset () {
        clearingSurvive ();
        setArenaColor ();
        CheckPointTier = 0;
        CurrentTier = 0;

    }

    /// <summary>
    /// Stage mode clamps the id to 1..rowCount-1; with 10 rows, 12 becomes 9 and 0 becomes 1.
    /// Endless mode is not clamped.
    /// </summary>
    public void setArenaLevel (int arenaTempId) {
        if (CurrentArenaType.Equals (ArenaType.StageMode)) {
            arenaTempId = Mathf.Clamp (arenaTempId, 1, DataManage.Manage.getTable<ArenaLayoutData> ().table.Count - 1);
        }
        if (lastArenaLevel != arenaTempId) {
            lastArenaLevel = arenaTempId;
            ArenaLayoutData arenaLayoutData = DataManage.Manage.getTable<ArenaLayoutData> ().getData (lastArenaLevel);
            // Stage mode takes fraction from the user's unclamped arena level, while endless mode
            // takes it from the layout row.
            if (CurrentArenaType.Equals (ArenaType.StageMode))
                fraction = OS_User.Manage._arenaLevel;
            else
                fraction = arenaLayoutData.fraction;

            // Entries are cleared first so that keys restart at 1 for the new layout.
            checkPointDic.Clear();
            for (int i = 0; i < arenaLayoutData.parameterArray.Length; i++) {
                CheckPointData data = DataManage.Manage.getTable<CheckPointData> ().getData (arenaLayoutData.parameterArray[i]);
                saveArenaData (data);
            }
        }
    }

    /// <summary>
    /// Repeats the same entry until its key reaches data.distribution, which acts as a cumulative
    /// position rather than a count. Example: with 2 entries already stored and distribution 5,
    /// keys 3, 4 and 5 all get this data; with distribution 2 only key 3 is added.
    /// </summary>
    private void saveArenaData (CheckPointData data) {
        int dicKey = checkPointDic.Count + 1;
        checkPointDic.Add (dicKey, data);
        if (dicKey < data.distribution) {
            saveArenaData (data);
        }
    }

    private void setArenaColor () {
        int id = lastArenaLevel;
        if (CurrentArenaType.Equals (ArenaType.EndlessMode)) {
            // Random.Range with int bounds excludes the upper bound, so the id is 1..rowCount-1.
            id = UnityEngine.Random.Range (1, DataManage.Manage.getTable<ArenaLayoutData> ().table.Count);
        }
        ArenaLayoutData arenaLayoutData = DataManage.Manage.getTable<ArenaLayoutData> ().getData (id);
        // The skin item row is looked up at _useSkin minus 3000.
        ItemData itemData = DataManage.Manage.getTable<ItemData> ().getData(OS_User.Manage._useSkin-3000);
        BaseManage<OS_TerraceMaterialManage>.Manage.setMaterialColor (arenaLayoutData.obstacleColor, arenaLayoutData.obstacleHDR, arenaLayoutData.securityHDR, itemData.color);
    }

    /// <summary>
    /// Stage mode builds only while the tier is within the entries and flags the last one as the
    /// end level. Endless mode reuses keys beyond the list at random from the last five; with 20
    /// entries it picks 16..20.
    /// </summary>
    private void createCheckPoint (object obj) {
        CheckPointTier++;
        if (CurrentArenaType.Equals (ArenaType.StageMode)) {
            if (CheckPointTier <= checkPointDic.Count) {
                createBuilding (CheckPointTier, CheckPointTier, CheckPointTier == checkPointDic.Count);
            }
        } else {
            int checkPointDicKey = CheckPointTier;
            if (checkPointDicKey > checkPointDic.Count)
                checkPointDicKey = UnityEngine.Random.Range (checkPointDic.Count - 4, checkPointDic.Count + 1);
            createBuilding (checkPointDicKey, CheckPointTier);
        }
    }

    /// <summary>
    /// Dictionary.Add throws if a building already exists at this tier.
    /// </summary>
    private void createBuilding (int checkPointDicKey, int tier, bool isPointTier = false) {

        OS_Building _building = BaseManage<OS_BuildingManage>.Manage.createBuilding ();
        _building.transform.SetParent (AllBuilding, false);
        _building.initBuilding (checkPointDic[checkPointDicKey], tier, isPointTier);

        if (tier <= ChangeTypeMaxLevel) {
            _building.changeType ();
        }
        surviveBuildingDic.Add (tier, _building);
    }

    // 复活
    public void onContinue () {
        currentBuilding.clearingTerrace ();
        currentBuilding.initBuilding (checkPointDic[1], CurrentTier + 1, false);
    }

    /// <summary> 在游戏生存中的建筑消除掉  isChangeTier： 是否改变层级状态</summary>
    public void clearingBuildingOnSurviveDic (int key, bool isChangeTier = true) {
        if (surviveBuildingDic.ContainsKey (key)) {

            OS_Building surviveBuilding = surviveBuildingDic[key];
            surviveBuilding.destroyBuilding ();
            surviveBuildingDic[key] = null;
            surviveBuildingDic.Remove (key);

            if (isChangeTier) {
                CurrentTier++;
                int[] ints = surviveBuildingDic.Keys.ToArray ();
                Array.Sort (ints);
                if (ints.Length > 0 && ints[0] < CurrentTier) {
                    BaseManage<EventManage>.Manage.InvokeEvent (EventKey.CreateCheckPoint, null);
                    this.clearingBuildingOnSurviveDic (ints[0]);
                }
            }

        }
    }

    /// <summary> 在游戏中的建筑消除掉 </summary>
    public void clearingSurvive () {
        if (surviveBuildingDic == null)
            surviveBuildingDic = new Dictionary<int, OS_Building> ();
        int[] ints = surviveBuildingDic.Keys.ToArray ();
        for (int i = 0; i < ints.Length; i++) {
            clearingBuildingOnSurviveDic (ints[i], false);
        }
        surviveBuildingDic.Clear ();
    }

    /// <summary>
    /// Expects an int payload. Example: CurrentTier 3 and count 2 give a maximum of 6; existing
    /// tiers 5 and 6 convert, the loop stops at the first missing tier, and tiers up to 6 created
    /// later convert in createBuilding.
    /// </summary>
    public void changeBuildingType (object obj) {
        int changeTypeCount = (int) obj;
        this.ChangeTypeMaxLevel = CurrentTier + 1 + changeTypeCount;
        for (int i = CurrentTier + 2; i <= ChangeTypeMaxLevel; i++) {
            if (surviveBuildingDic.ContainsKey (i)) {
                surviveBuildingDic[i].changeType ();
            } else
                break;
        }
    }

}
