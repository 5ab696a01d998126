/*
 * One ring of terraces at a tier. initBuilding places it 3.4 units per tier below ballFallingPosY,
 * rotates it and spawns terraces from ParameterData under the Annulus child, queuing each one.
 * Passing through fires ThroughCheckPoint; unless this is the end level, it also requests the next
 * checkpoint, disables the collider and destroys every queued terrace. The last terrace's callback
 * removes the building from the arena's survive dictionary. FixedUpdate moves the active terraces
 * on each physics step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OS_Building : MonoBehaviour
{
    Transform _annulus;
    Transform annulus
    {
        get
        {
            if (_annulus == null)
            {
                _annulus = transform.Find("Annulus");
            }
            return _annulus;
        }
    }

    BoxCollider _boxCollider;

    BoxCollider boxCollider
    {
        get
        {
            if (_boxCollider == null)
            {
                _boxCollider = transform.Find("Collider").GetComponent<BoxCollider>();
            }
            return _boxCollider;
        }
    }

    /// <summary>
    /// Terraces spawned and not yet handed back; created in Awake.
    /// </summary>
    private Queue<OS_Terrace> terraceQue;

    /// <summary>
    /// Reset by initBuilding and counted down only by the drop callbacks in destroyTheTerrace.
    /// </summary>
    private  int remainTerrace;

    private  bool _endLevel;
    public bool EndLevel { get { return _endLevel; } }

    private int level;
    void Awake()
    {
        terraceQue = new Queue<OS_Terrace>();
    }

    /// <summary>
    /// 初始化关卡
    /// </summary>
    public void initBuilding(CheckPointData cpData, int level, bool endLevel = false)
    {
        if(level == 8)
        {
            Debug.Log(level);
        }
        this.level = level;
        ParameterData data = DataManage.Manage.getTable<ParameterData>().getData(cpData.parameterId);

        gameObject.name = level + string.Empty;
        float posY = SingleClass<OS_GameManage>.Interface.ballFallingPosY - (level - 1) * 3.4f;
        transform.localPosition = new Vector3(0, posY, 0);
        transform.localEulerAngles = new Vector3(0, cpData.yInterval, 0);
        remainTerrace = data.TerraceDataAry.Length;
        _endLevel = endLevel;
        for (int i = 0; i < data.TerraceDataAry.Length; i++)
        {
      
            createTerrace(data.TerraceDataAry[i]);
           
        }
        boxCollider.enabled = true;
        gameObject.SetActive(true);
    }


    private void createTerrace(int[] intArray)
    {
        OS_TerraceData data = new OS_TerraceData(intArray);

        // Row type 1 gives a safe terrace and any other value gives an obstacle; an end level uses
        // the Bottom material for both.
        TerraceType type = data.type == 1 ? TerraceType.Security : TerraceType.Obstacle;
        OS_Terrace terrace = BaseManage<OS_TerraceManage>.Manage.createTerrace(type, data.tempId);
        terrace.transform.SetParent(annulus, false);
        TerraceMaterialType materialType;
        if (EndLevel)
            materialType = TerraceMaterialType.Bottom;
        else if (type.Equals(TerraceType.Security))
            materialType = TerraceMaterialType.Security;
        else
            materialType = TerraceMaterialType.Obstacle;
        
        terrace.init(type, materialType, data);
        // A sibling index of childCount moves the terrace to the last position.
        terrace.transform.SetSiblingIndex(annulus.childCount);
        terraceQue.Enqueue(terrace);
    }
    /// <summary>
    /// 通过检查点
    /// </summary>
    public void onThroughCheckPoint(int consecutive, bool isChangeColor= false)
    {
  
        BaseManage<EventManage>.Manage.InvokeEvent(EventKey.ThroughCheckPoint, consecutive);
        if (!EndLevel)
        {
            needCreateCheckPoint();
            destroyTheTerrace(terraceQue, isChangeColor);
        }

    }


    /// <summary>
    /// With the collider off, the building reports no further contacts until initBuilding turns it
    /// back on.
    /// </summary>
    private void needCreateCheckPoint()
    {
        BaseManage<EventManage>.Manage.InvokeEvent(EventKey.CreateCheckPoint, null);
        boxCollider.enabled = false;
    }

    /// <summary>
    /// 销毁关卡
    /// </summary>
    private void destroyTheTerrace(Queue<OS_Terrace> que, bool isChangeColor)
    {
        if (que.Count > 0)
        {
            OS_Terrace _brick = que.Dequeue();
            _brick.destroyTerrace(() =>
            {
                remainTerrace--;
                if (remainTerrace <= 0 && OS_ArenaManage.Manage.surviveBuildingDic.ContainsKey(level))
                {
                    OS_ArenaManage.Manage.clearingBuildingOnSurviveDic(level);
                }

            }, isChangeColor);
            destroyTheTerrace(que, isChangeColor);

        }
    }

    public void destroyBuilding()
    {
        clearingTerrace();
        BaseManage<OS_BuildingManage>.Manage.doBuildingDie(this);
    }

    /// <summary> 清楚正在游戏中的地板 </summary>
    public void clearingTerrace()
    {
        for (int i = 0; i < remainTerrace; i++)
        {
            if (terraceQue.Count > 0)
            {
                OS_Terrace _brick = terraceQue.Dequeue();
                _brick.destroyTerrace();
            }
        }
    }

    /// <summary>
    /// Does nothing on an end level and converts only active obstacle terraces.
    /// </summary>
    public void changeType()
    {
        for (int i = 0; i < annulus.childCount; i++)
        {
            GameObject terraceObj = annulus.GetChild(i).gameObject;
            if (!terraceObj.activeSelf ||EndLevel)
                continue;
            OS_Terrace terrace = terraceObj.GetComponent<OS_Terrace>();
            if (terrace.terraceType == TerraceType.Obstacle)
            {
                terrace.changeType();
            }
        }
    }


    /// <summary>
    /// End levels never move their terraces.
    /// </summary>
    void FixedUpdate()
    {
        if (EndLevel)
            return;
        for (int i = 0; i < annulus.childCount; i++)
        {
            GameObject terraceObj = annulus.GetChild(i).gameObject;
            if (!terraceObj.activeSelf)
                continue;
            OS_Terrace terrace = terraceObj.GetComponent<OS_Terrace>();
            terrace.doMove();
        }
    }
}
