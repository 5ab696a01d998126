/*
 * Pools terrain pieces for the level. createTerrace takes a piece of the requested type and
 * variant from its recycle queue. When that queue is empty, it instantiates a prefab that is
 * loaded from Resources only once. doBarrierDie hides a piece and queues it under its own
 * terraceType and tempId for reuse. Both types have five queues, so index must be 0 to 4.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 地形管理
/// </summary>
public class OS_TerraceManage : BaseManage<OS_TerraceManage> {

    /// <summary>
    /// 回收池
    /// </summary>
    private Dictionary<TerraceType , Queue<OS_Terrace>[]> terraceCemetery;

    /// <summary>
    /// 预制缓存
    /// </summary>
    private Dictionary<TerraceType , Dictionary<int , GameObject>> prefabsDic;

    private OS_TerraceManage () {
        terraceCemetery = new Dictionary<TerraceType , Queue<OS_Terrace>[]>();
        Queue<OS_Terrace>[] obstacles = new Queue<OS_Terrace>[5];
        Queue<OS_Terrace>[] securitys = new Queue<OS_Terrace>[5];
        for ( int i = 0; i < obstacles.Length; i++ ) {
            // Both arrays hold five queues, so this guard is always true unless their sizes are
            // changed apart.
            if ( i < securitys.Length ) {
                securitys[i] = new Queue<OS_Terrace>();
            }
            obstacles[i] = new Queue<OS_Terrace>();
        }

        terraceCemetery.Add( TerraceType.Security , securitys );
        terraceCemetery.Add( TerraceType.Obstacle , obstacles );

        prefabsDic = new Dictionary<TerraceType , Dictionary<int , GameObject>>();
        prefabsDic.Add( TerraceType.Security , new Dictionary<int , GameObject>() );
        prefabsDic.Add( TerraceType.Obstacle , new Dictionary<int , GameObject>() );
    }

    /// <summary>
    /// 创建一个地形障碍物
    /// </summary>
    /// <param name="type">障碍类型</param>
    /// <param name="index">类型地雷</param>
    /// <returns></returns>
    public OS_Terrace createTerrace ( TerraceType type , int index ) {
        OS_Terrace terrace = null;
        if (terraceCemetery[type][index].Count > 0) {
            terrace = terraceCemetery[type][index].Dequeue();
        } else {
            if ( !prefabsDic[type].ContainsKey( index ) ) {
                // Example: Obstacle with index 2 loads Terrace/OS_Obstacle_2, and the prefab is
                // cached per type and index so later misses skip the load.
                GameObject prefabsGo = Resources.Load<GameObject>( string.Format( "Terrace/OS_{0:s}_{1:D}" , type.ToString() , index ) );
                prefabsDic[type].Add( index , prefabsGo );
            }
            GameObject go = Object.Instantiate( prefabsDic[type][index] );
            terrace = go.GetComponent<OS_Terrace>();
        }
        // Recycled pieces come back inactive, so every returned piece is switched on here.
        terrace.gameObject.SetActive( true );
        return terrace;
    }

    /// <summary>
    /// 回收
    /// </summary>
    /// <param name="terrace"></param>
    public void doBarrierDie ( OS_Terrace terrace ) {
        // The Contains check makes a second recycle of the same piece do nothing, so it cannot be
        // handed out twice. Its terraceType and tempId pick the queue, so they must match the type
        // and index it was created with.
        if ( !terraceCemetery[terrace.terraceType][terrace.tempId].Contains( terrace ) ) {
            terrace.gameObject.SetActive( false );
            terraceCemetery[terrace.terraceType][terrace.tempId].Enqueue( terrace );
        }
    }
}
