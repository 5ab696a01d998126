/*
 * Plays wall-impact effects, keeping one lazily instantiated object per effect id, loaded from
 * Resources and reused for every later hit.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 人物撞墙特效管理
/// </summary>
public class OS_ImpactEffectManage : BaseManage<OS_ImpactEffectManage> {

    private Dictionary<int , GameObject> effectDic;

    private OS_ImpactEffectManage () {
        effectDic = new Dictionary<int , GameObject>();
    }

    public void playEffect ( int effectId , Vector3 position ) {
        if ( !effectDic.ContainsKey( effectId ) ) {
            GameObject go = Resources.Load<GameObject>( string.Format( "ImpactEffect/OS_Effect_{0:D}" , effectId ) );
            go = Object.Instantiate( go );
            effectDic.Add( effectId,go );
        }

        // Disabling before the move and enabling after lets an effect that is already playing
        // start over at the new spot; effect 1 is placed 0.3 units lower.
        effectDic[effectId].SetActive(false);
        if ( effectId == 1 ) {
            position.y -= 0.3f;
        }
        effectDic[effectId].transform.position = position;
        effectDic[effectId].SetActive( true );
    }
}
