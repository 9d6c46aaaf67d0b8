using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools ring segments by type and shape; a new one is made from Resources/Terrace/OS_Terrace_&lt;tempId&gt;.
/// </summary>
public class OS_TerraceManage : BaseManage<OS_TerraceManage>
{
    Dictionary<string, Queue<OS_Terrace>> terraceCemetery;

    OS_TerraceManage()
    {
        terraceCemetery = new Dictionary<string, Queue<OS_Terrace>>();
    }

    Queue<OS_Terrace> getCemetery(TerraceType type, int tempId)
    {
        string key = type + "_" + tempId;
        if (!terraceCemetery.ContainsKey(key))
        {
            terraceCemetery.Add(key, new Queue<OS_Terrace>());
        }
        return terraceCemetery[key];
    }

    /// <summary>
    /// A pooled segment is handed out active again.
    /// </summary>
    public OS_Terrace createTerrace(TerraceType type, int tempId)
    {
        Queue<OS_Terrace> cemetery = getCemetery(type, tempId);
        if (cemetery.Count > 0)
        {
            OS_Terrace terrace = cemetery.Dequeue();
            terrace.gameObject.SetActive(true);
            return terrace;
        }
        GameObject prefab = Resources.Load<GameObject>("Terrace/OS_Terrace_" + tempId);
        return GameObject.Instantiate(prefab).GetComponent<OS_Terrace>();
    }

    public void doBarrierDie(OS_Terrace terrace)
    {
        // The Contains check keeps a segment from being pooled twice and handed out to two levels.
        Queue<OS_Terrace> cemetery = getCemetery(terrace.terraceType, terrace.tempId);
        if (!cemetery.Contains(terrace))
        {
            terrace.gameObject.SetActive(false);
            cemetery.Enqueue(terrace);
        }
    }
}
