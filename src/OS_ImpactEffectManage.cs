/*
 * Instantiates one effect object per id on first request and returns that same object on every
 * later call, so all callers share a single instance.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps one instance of each impact effect, Resources/Effect/OS_ImpactEffect_&lt;id&gt;.
/// </summary>
public class OS_ImpactEffectManage : BaseManage<OS_ImpactEffectManage>
{
    Dictionary<int, GameObject> effectDic;

    OS_ImpactEffectManage()
    {
        effectDic = new Dictionary<int, GameObject>();
    }

    public GameObject getImpactEffect(int id)
    {
        // A destroyed instance compares equal to null in Unity, so it is made again.
        if (!effectDic.ContainsKey(id) || effectDic[id] == null)
        {
            GameObject prefab = Resources.Load<GameObject>("Effect/OS_ImpactEffect_" + id);
            effectDic[id] = GameObject.Instantiate(prefab);
        }
        return effectDic[id];
    }
}
