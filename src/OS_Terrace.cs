/*
 * One terrace piece. init applies material, scale, start angle and swing range from
 * OS_TerraceData, and doMove, called by the building each physics step, swings it between its
 * start angle and start plus offset. Destroying it either returns it to the terrace manager after
 * half a second or, with isChangeColor, detaches it to the cemetery and lets FixedUpdate animate a
 * one-second fall before returning it. Both paths then run the stored callback. OS_TerraceData
 * unpacks one int row.
 */
using System;
using System.Collections;
using UnityEngine;

public class OS_Terrace : MonoBehaviour
{
    private MeshRenderer _meshRenderer;

    private MeshRenderer meshRenderer
    {
        get
        {
            if (_meshRenderer == null)
            {
                _meshRenderer = transform.Find("model").GetComponent<MeshRenderer>();
            }
            return _meshRenderer;
        }
    }

    MeshCollider _meshCollider;
    MeshCollider meshCollider
    {
        get
        {
            if (_meshCollider == null)
            {
                _meshCollider = transform.Find("meshCollider").GetComponent< MeshCollider>();
            }
            return _meshCollider;
        }
    }

    private TerraceType _terraceType;

    public TerraceType terraceType { get { return _terraceType; } }
    private TerraceType _changeTerraceType;
    public TerraceType changeTerraceType { get { return _changeTerraceType; } }
    private int _tempId;

    public int tempId { get { return _tempId; } }

    /// <summary>
    /// A tempId of 4 keeps the prefab's own material. The swing runs only when speed is positive,
    /// from rotationY up to rotationY plus offsetAngle. The collider's trigger flag is reset
    /// because the falling path sets it.
    /// </summary>
    public void init(TerraceType _terraceType, TerraceMaterialType materialType, OS_TerraceData data)
    {
        _tempId = data.tempId;
        this._terraceType = _terraceType;
        this._changeTerraceType = _terraceType;
        if (data.tempId != 4)
            meshRenderer.sharedMaterial = BaseManage<OS_TerraceMaterialManage>.Manage.getMaterial(materialType);
        if (terraceType.Equals(TerraceType.Security))
          transform.localScale = new Vector3(1, 0.5f, 1);
        else
            transform.localScale = new Vector3(1.06f, 0.55f, 1.05f);

        currentlocalAngle = data.rotationY;
        transform.localPosition = Vector3.zero;
        transform.localEulerAngles = new Vector3(0, currentlocalAngle, 0);
        rotateSpeed = data.speed;
        if (data.speed > 0)
        {
            isCanRotate = true;
            maxOffsetAngle = data.rotationY + data.offsetAngle;
            minOffsetAngle = data.rotationY;
        }
        else
        {
            isCanRotate = false;
        }
        meshCollider.isTrigger = false;

    }
     private int maxOffsetAngle;
    private int minOffsetAngle;
    float power = 2f, gravity = -6f, currentlocalAngle;
    Vector3 gravitySpeed = Vector3.zero;

    bool isCanRotate = false;
    bool rotateDir = false;
    float rotateSpeed = 0;
    float angle;
    float endAngle;
    Vector3 moveSpeed;
    float dTime;
    /// <summary>
    /// Only tempId below 4 converts. It switches to the Change material and reports Security
    /// through changeTerraceType, while terraceType keeps its original value.
    /// </summary>
    public void changeType()
    {
        if(_tempId < 4)
        {
            meshRenderer.sharedMaterial = BaseManage<OS_TerraceMaterialManage>.Manage.getMaterial(TerraceMaterialType.Change);
            _changeTerraceType = TerraceType.Security;
        }
    }

    /// <summary>
    /// 地板销毁
    /// </summary>
    public void destroyTerrace()
    {
        BaseManage<OS_TerraceManage>.Manage.doBarrierDie(this);
    }

    float dropDownTime;
    Action dropDownCallBack;
    /// <summary>
    /// The falling path sets the forward drift at power 2, a random final pitch between -45 and -89
    /// degrees, and a deadline one real second away that arms FixedUpdate.
    /// </summary>
    public void destroyTerrace(Action actionCallBack, bool isChangeColor)
    {

        dropDownCallBack = actionCallBack;
        if (isChangeColor)
        {
            transform.SetParent(OS_ArenaManage.Manage.terraceCemetery);
            meshCollider.isTrigger = true;
            moveSpeed = Quaternion.Euler(new Vector3(angle, 0, 0)) * transform.forward * power;
            transform.eulerAngles = new Vector3(angle, transform.eulerAngles.y, 10);
            endAngle = -UnityEngine.Random.Range(45, 90);
            dTime = 0;
            dropDownTime = Time.realtimeSinceStartup + 1f;
        }
        else
        {

            StartCoroutine(delayDestroy());
        }
    }

    IEnumerator delayDestroy()
    {
        yield return new WaitForSeconds(0.5f);
        destroyTerrace();
        if (dropDownCallBack != null)
        {
            dropDownCallBack();
        }
    }

    /// <summary>
    /// Vertical speed is (-6 + 6t)·t, so it is -1.125 at t=0.25, lowest at -1.5 when t=0.5, and
    /// back to 0 at t=1, when the deadline ends the fall. Zeroing dropDownTime stops further steps.
    /// </summary>
    private void FixedUpdate()
    {
        if (dropDownTime > 0)
        {
            dTime +=Time.fixedDeltaTime;
            gravitySpeed.y = (gravity + 6f * dTime) * dTime;
            transform.position += (moveSpeed + gravitySpeed) * Time.fixedDeltaTime;
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(endAngle, transform.localEulerAngles.y, 200f), Time.deltaTime * 1.5f);
            if(dropDownTime < Time.realtimeSinceStartup)
            {
                dropDownTime = 0;
                destroyTerrace();
                if (dropDownCallBack != null)
                {
                    dropDownCallBack();
                }
            }
        }
    }

    /// <summary>
    /// 移动板块
    /// </summary>
    public void doMove()
    {
        
        if (isCanRotate)
        {
            if (rotateDir)
            {
                currentlocalAngle += 30f * Time.fixedDeltaTime * rotateSpeed;
                currentlocalAngle = Mathf.Min(currentlocalAngle, maxOffsetAngle);
                if (currentlocalAngle >= maxOffsetAngle)
                    rotateDir = false;
            }
            else
            {
                currentlocalAngle -= 30f * Time.fixedDeltaTime * rotateSpeed;
                currentlocalAngle = Mathf.Max(currentlocalAngle, minOffsetAngle);
                if (currentlocalAngle <= minOffsetAngle)
                    rotateDir = true;
            }
            transform.localEulerAngles = new Vector3(0, currentlocalAngle, 0);
        }
    }
}

/// <summary>
/// 地块信息
/// </summary>
public class OS_TerraceData
{
    /// <summary>
    /// 地块ID
    /// </summary>
    public int tempId;
    /// <summary>
    /// 地块类型
    /// </summary>
    public int type;
    /// <summary>
    /// 初始旋转位置
    /// </summary>
    public int rotationY;
    /// <summary>
    /// 移动速度
    /// </summary>
    public float speed;

    /// <summary>
    /// 移动范围
    /// </summary>
    public int offsetAngle;

    /// <summary>
    /// Needs at least five values. Example: the row {3,1,90,15,40} gives tempId 2, a safe type, a
    /// start angle of 90, speed 1.5 and a 40-degree swing.
    /// </summary>
    public OS_TerraceData(int[] dataArray)
    {
        tempId = dataArray[0] -1;
        type = dataArray[1];
        rotationY = dataArray[2];
        speed = dataArray[3] * 1f / 10;
        offsetAngle = dataArray[4];
    }
}
