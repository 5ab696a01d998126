/*
 * Supplies block and platform colours for two colour series, chosen by bMainSeries. initMaterial
 * builds one material per terrace kind for each series on the vFaceCore/StandardVertexColor
 * shader. The getters return a skin's colour, parsed from its property string by
 * Utils.GetColorByString, or a built-in default when the skin is null. Those defaults read each
 * series' Obstacle colour (defaultObstacleColor, defaultObstacleColor_2) and the second series' Security colour, which
 * initMaterial sets, so it should run before the getters.
 */
using UnityEngine;

public class BlockMaterialManager
{

    /// <summary>
    /// 默认皮肤的材质(默认左边）
    /// </summary>
    public Material defaultSkinSecurityMaterial;
    public Material defaultSkinObstacleMaterial;
    public Material defaultSkinSmashedMaterial;
    public Material changeSkinMaterial;
    /// <summary>
    /// The Obstacle defaults that initMaterial sets: defaultObstacleColor for the main series, defaultObstacleColor_2 for the
    /// second.
    /// </summary>
    Color defaultObstacleColor;
    Color defaultObstacleColor_2;

    Color defaultBottomColor = new Color(0.48235f, 0.43137f, 0.38039f);

    /// <summary>
    /// 默认皮肤的左边材质（右边）
    /// </summary>
    public Material defaultSkinSecurityMaterial_2;
    public Material defaultSkinObstacleMaterial_2;
    public Material defaultSkinSmashedMaterial_2;
    public Material changeSkinMaterial_2;

    /// <summary>
    /// Equal to defaultBottomColor until initMaterial replaces it, so before that call both series
    /// share one Security colour.
    /// </summary>
    Color defaultBottomColor_2 = new Color(0.48235f, 0.43137f, 0.38039f);

    public Material bottomDefaultSkinSecurityMaterial;

    public Material bottomDefaultSkinSecurityMaterial_2;

    /// <summary>
    /// Each call makes new Material instances and overwrites the fields. The first block fills the
    /// main-series fields and the second fills the _2 fields.
    /// </summary>
    public void initMaterial()
    {
        defaultObstacleColor = new Color(0.98431f, 0.77226f, 0.40118f);
        defaultSkinSecurityMaterial = new Material(Shader.Find("vFaceCore/StandardVertexColor"));
        defaultSkinSecurityMaterial.color = defaultBottomColor;

        defaultSkinObstacleMaterial = new Material(Shader.Find("vFaceCore/StandardVertexColor"));
        defaultSkinObstacleMaterial.color = defaultObstacleColor;

        defaultSkinSmashedMaterial = new Material(Shader.Find("vFaceCore/StandardVertexColor"));
        defaultSkinSmashedMaterial.color = new Color(0.59862f, 0.0431f, 0.12652f);

        changeSkinMaterial = new Material(Shader.Find("vFaceCore/StandardVertexColor"));
        changeSkinMaterial.color = Color.white;

        bottomDefaultSkinSecurityMaterial = new Material(Shader.Find("vFaceCore/StandardVertexColor"));
        bottomDefaultSkinSecurityMaterial.color = new Color(0.37355f, 0.26953f, 0.22813f);



        defaultObstacleColor_2 = new Color(0.40118f, 0.69124f, 0.98431f);
        defaultBottomColor_2 = new Color(0.43137f, 0.48235f, 0.38039f);
        defaultSkinSecurityMaterial_2 = new Material(Shader.Find("vFaceCore/StandardVertexColor"));
        defaultSkinSecurityMaterial_2.color = defaultBottomColor_2;

        defaultSkinObstacleMaterial_2 = new Material(Shader.Find("vFaceCore/StandardVertexColor"));
        defaultSkinObstacleMaterial_2.color = defaultObstacleColor_2;

        defaultSkinSmashedMaterial_2 = new Material(Shader.Find("vFaceCore/StandardVertexColor"));
        defaultSkinSmashedMaterial_2.color = new Color(0.59862f, 0.0431f, 0.12652f);       

        changeSkinMaterial_2 = new Material(Shader.Find("vFaceCore/StandardVertexColor"));
        changeSkinMaterial_2.color = Color.white;

        bottomDefaultSkinSecurityMaterial_2 = new Material(Shader.Find("vFaceCore/StandardVertexColor"));
        bottomDefaultSkinSecurityMaterial_2.color = new Color(0.22813f, 0.23418f, 0.37355f);
    }

    /// <summary>
    /// Reads the skin's main property at index (int)type; for example, Obstacle reads id 1. With no
    /// skin it falls back to the series defaults. Bottom and Change have no case there and come
    /// back white; the bottom colour is served by OR_strMaterialColor_bottom instead.
    /// </summary>
    public Color OR_strMaterialColor(bool bMainSeries, OS_Skin skin, TerraceMaterialType type)
    {
        Color c = Color.white;

        if (skin != null)
        {
            c = Utils.GetColorByString(skin.getMainPropertyById((int)type));
        }
        else
        {
            switch (type)
            {
                case TerraceMaterialType.Security:
                    c = bMainSeries ? defaultBottomColor : defaultBottomColor_2; 
                    break;
                case TerraceMaterialType.Obstacle:
                    c = bMainSeries ? defaultObstacleColor : defaultObstacleColor_2;
                    break;
                case TerraceMaterialType.Smashed:
                    c = new Color(0.59862f, 0.0431f, 0.12652f);
                    break;
                default:
                    break;
            }
        }
        return c;
    }

    /// <summary>
    /// Bottom counterpart: uses the skin's main property id 3, or else the same colours the bottom
    /// materials get in initMaterial.
    /// </summary>
    public Color OR_strMaterialColor_bottom(bool bMainSeries, OS_Skin skin)
    {
        Color c;

        if(skin != null)
        {
             c = Utils.GetColorByString(skin.getMainPropertyById((int)TerraceMaterialType.Bottom));
        }
        else
        {
            c = bMainSeries ? new Color(0.37355f, 0.26953f, 0.22813f) : new Color(0.22813f, 0.23418f, 0.37355f);
        }

        return c;
    }

    /// <summary>
    /// Like OR_strMaterialColor, but reads the skin's secondary property, and its no-skin fallback
    /// also covers Bottom, so only Change returns white.
    /// </summary>
    public Color OR_s_strMaterialColor(bool bMainSeries, OS_Skin skin, TerraceMaterialType type)
    {
        Color c = Color.white;

        if (skin != null)
        {
            c = Utils.GetColorByString(skin.getSecondaryPropertyById((int)type));
        }
        else
        {
            switch (type)
            {
                case TerraceMaterialType.Security:
                    c = bMainSeries ? defaultBottomColor : defaultBottomColor_2;
                    break;
                case TerraceMaterialType.Obstacle:
                    c = bMainSeries ? defaultObstacleColor : defaultObstacleColor_2;
                    break;
                case TerraceMaterialType.Smashed:
                    c = new Color(0.59862f, 0.0431f, 0.12652f);
                    break;
                case TerraceMaterialType.Bottom:
                    c =bMainSeries ? new Color(0.37355f, 0.26953f, 0.22813f) : new Color(0.22813f, 0.23418f, 0.37355f);
                    break;
                default:
                    break;
            }
        }
        return c;
    }


    /// <summary>
    /// 获取底部灰色
    /// </summary>
    /// <returns></returns>
    public Color getBottomSkin_c(bool bMainSeries)
    {
        // Returns the Security defaults, the same values getDefaultSkin_c gives for Security.
        return bMainSeries ? defaultBottomColor : defaultBottomColor_2;
    }

    /// <summary>
    /// Skin-free form of the fallbacks in OR_strMaterialColor, giving the same result for each
    /// type.
    /// </summary>
    public Color getDefaultSkin_c(bool bMainSeries, TerraceMaterialType type)
    {
        Color color = Color.white;
        switch (type)
        {
            case TerraceMaterialType.Security:
                color = bMainSeries ? defaultBottomColor : defaultBottomColor_2;
                break;
            case TerraceMaterialType.Obstacle:
                color = bMainSeries ? defaultObstacleColor : defaultObstacleColor_2;
                break;
            case TerraceMaterialType.Smashed:
                color = new Color(0.59862f, 0.0431f, 0.12652f);
                break;
            default:
                break;
        }
        return color;
    }

    public Color getDefaultSkin_bottom_c(bool bMainSeries)
    {
        // Matches the no-skin result of OR_strMaterialColor_bottom.
        return bMainSeries ? new Color(0.37355f, 0.26953f, 0.22813f) : new Color(0.22813f, 0.23418f, 0.37355f);
    }

    public Color getNearbySkin_c()
    {
        // Fixed highlight colours that depend on neither series nor skin.
        return Color.yellow;
    }

    public Color getTargetSkin_c()
    {
        return Color.white;
    }
}
