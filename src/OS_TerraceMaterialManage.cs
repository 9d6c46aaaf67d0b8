using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One shared material for each TerraceMaterialType, Resources/Material/&lt;type&gt;, coloured by the
/// arena's layout and the ball's skin.
/// </summary>
public class OS_TerraceMaterialManage : BaseManage<OS_TerraceMaterialManage>
{
    Dictionary<TerraceMaterialType, Material> materialDic;

    OS_TerraceMaterialManage()
    {
        materialDic = new Dictionary<TerraceMaterialType, Material>();
    }

    public Material getMaterial(TerraceMaterialType type)
    {
        if (!materialDic.ContainsKey(type))
        {
            materialDic.Add(type, Resources.Load<Material>("Material/" + type));
        }
        return materialDic[type];
    }

    /// <summary>
    /// Colours are "#RRGGBB". Obstacles take the obstacle colour with its HDR glow, safe segments the
    /// security colour, and smashed segments the ball's colour.
    /// </summary>
    public void setMatericalColor(string obstacleColor, string obstacleHDR, string securityHDR, string ballColor)
    {
        Color color;
        if (ColorUtility.TryParseHtmlString(obstacleColor, out color))
        {
            getMaterial(TerraceMaterialType.Obstacle).color = color;
        }
        if (ColorUtility.TryParseHtmlString(obstacleHDR, out color))
        {
            getMaterial(TerraceMaterialType.Obstacle).SetColor("_EmissionColor", color);
        }
        if (ColorUtility.TryParseHtmlString(securityHDR, out color))
        {
            getMaterial(TerraceMaterialType.Security).color = color;
        }
        if (ColorUtility.TryParseHtmlString(ballColor, out color))
        {
            getMaterial(TerraceMaterialType.Smashed).color = color;
        }
    }
}
