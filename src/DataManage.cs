using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Data tables, read from Resources/Data/&lt;row type&gt;.json (an array of rows) on first use and kept.
/// </summary>
public class DataManage : BaseManage<DataManage>
{
    Dictionary<Type, object> tableDic;

    DataManage()
    {
        tableDic = new Dictionary<Type, object>();
    }

    public DataTable<T> getTable<T>() where T : BaseData
    {
        if (!tableDic.ContainsKey(typeof(T)))
        {
            TextAsset textAsset = Resources.Load<TextAsset>("Data/" + typeof(T).Name);
            tableDic.Add(typeof(T), new DataTable<T>(JsonConvert.DeserializeObject<List<T>>(textAsset.text)));
        }
        return (DataTable<T>)tableDic[typeof(T)];
    }

    /// <summary>
    /// 加载常驻表
    /// </summary>
    public void initForeverTable()
    {
        getTable<ArenaLayoutData>();
        getTable<CheckPointData>();
        getTable<ParameterData>();
        getTable<ItemData>();
        getTable<ShopData>();
        getTable<LevelDropData>();
        getTable<PackageData>();
        getTable<TaskData>();
    }
}

public class DataTable<T> where T : BaseData
{
    public Dictionary<int, T> table;

    public DataTable(List<T> rows)
    {
        table = new Dictionary<int, T>();
        foreach (T row in rows)
        {
            table.Add(row.id, row);
        }
    }

    /// <summary>
    /// null where the table has no such id.
    /// </summary>
    public T getData(int id)
    {
        T data;
        table.TryGetValue(id, out data);
        return data;
    }
}

#region 表结构
public class BaseData
{
    public int id;
}

/// <summary>
/// 竞技场布局: the checkpoint rows of a stage (the last row is the endless layout) and its colours.
/// </summary>
public class ArenaLayoutData : BaseData
{
    public int fraction;
    public int[] parameterArray;
    public int background;
    public string obstacleColor;
    public string obstacleHDR;
    public string securityHDR;
}

/// <summary>
/// 达标点: its ParameterData fills the levels up to tier distribution, each turned by yInterval.
/// </summary>
public class CheckPointData : BaseData
{
    public int distribution;
    public int parameterId;
    public int yInterval;
}

/// <summary>
/// 台阶参数: one [tempId, type, rotationY, speed, offsetAngle] a segment.
/// </summary>
public class ParameterData : BaseData
{
    public int[][] TerraceDataAry;
}

/// <summary>
/// 道具: a ball skin (skin id = id + 3000) and its colour.
/// </summary>
public class ItemData : BaseData
{
    public string color;
}

public class ShopData : BaseData
{
    public int resource;
}

/// <summary>
/// 关卡掉落: finishing level leveldrop gives the ShopData row productid.
/// </summary>
public class LevelDropData : BaseData
{
    public int leveldrop;
    public int productid;
    public string localization;
}

public class PackageData : BaseData
{
    public int waitTime;
}

/// <summary>
/// 任务: after target rounds the lobby gives award gems.
/// </summary>
public class TaskData : BaseData
{
    public int target;
    public int award;
    public string describe;
}
#endregion
