/*
 * Keeps the shared terrain materials. setMaterialColor loads the five materials from
 * Resources/Materials on its first call, and later calls leave them as they are. getMaterial looks
 * one up by type, so setMaterialColor must have run first or the dictionary is still null.
 */
using System.Collections.Generic;
using UnityEngine;

public class OS_TerraceMaterialManage : BaseManage<OS_TerraceMaterialManage> {
    private Dictionary<TerraceMaterialType , Material> materialDic;

    public OS_TerraceMaterialManage () {
    }

    public Material getMaterial ( TerraceMaterialType type ) {
        // A type that is not among the five loaded ones throws KeyNotFoundException.
        return materialDic[type];
    }

    public void setMaterialColor ( string obstacleColor , string obstacleHDR , string securityHDR , string smashedColor ) {
        if ( materialDic == null ) {
            materialDic = new Dictionary<TerraceMaterialType , Material>();

            Material material = Resources.Load<Material>( "Materials/OS_security" );
            materialDic.Add( TerraceMaterialType.Security , material );

            material = Resources.Load<Material>( "Materials/OS_obstacle" );
            materialDic.Add( TerraceMaterialType.Obstacle , material );

            material = Resources.Load<Material>( "Materials/OS_smashed" );
            materialDic.Add( TerraceMaterialType.Smashed , material );

            material = Resources.Load<Material>( "Materials/OS_bottom" );
            materialDic.Add( TerraceMaterialType.Bottom , material );

            material = Resources.Load<Material>( "Materials/OS_change" );
            materialDic.Add( TerraceMaterialType.Change , material );
        }
    }
}
