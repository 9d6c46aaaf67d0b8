/*
 * Runs one arena round as a lazily created singleton. Choosing an ArenaType loads a layout row,
 * and that row fills checkPointDic with check-point data keyed from 1. Each CreateCheckPoint event
 * creates the next building from that data. surviveBuildingDic tracks live buildings by tier. When
 * a building is cleared with a tier change, CurrentTier advances and more check points are
 * requested. reset must run before any building is created, because clearingSurvive is what
 * creates surviveBuildingDic.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class OS_ArenaManage
{
    Transform _allBuilding;
    Transform _terraceCemetery;

    public int CurrentTier = 1;

    public Dictionary<int, OS_Building> surviveBuildingDic;
    /// <summary>
    /// Last layout id loaded; setArenaLeve skips reloading when the same id is requested again.
    /// </summary>
    int lastArenaLeve;
    int _fraction;
    /// <summary>
    /// Counts check points requested so far; it is a separate counter from CurrentTier, which
    /// counts layers actually cleared.
    /// </summary>
    int CheckPointTier;
    /// <summary>
    /// Set from the PlayDie event payload; getContinuePoint and onContinue depend on it being set
    /// first.
    /// </summary>
    OS_Building currentBuilding;
    Dictionary<int, CheckPointData> checkPointDic;
    ArenaType _currentArenaType;

    /// <summary>
    /// Private constructor so Manage is the only way to get an instance; the listeners registered
    /// here live as long as that instance.
    /// </summary>
    OS_ArenaManage()
    {
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.CreateCheckPoint, createCheckPoint);
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.PlayDie, (obj) =>
        {
            currentBuilding = (OS_Building)obj;
        });
        checkPointDic = new Dictionary<int, CheckPointData>();
    }

    public Transform AllBuilding
    {
        get
        {
            if (_allBuilding == null)
            {
                _allBuilding = GameObject.Find("GameWorld/All/AllBuilding").transform;
            }
            return _allBuilding;
        }
    }

    public Transform terraceCemetery
    {
        get
        {
            if (_terraceCemetery == null)
            {
                _terraceCemetery = GameObject.Find("GameWorld/All/TerraceCemetery").transform;
            }
            return _terraceCemetery;
        }
    }

    public int fraction
    {
        get
        {
            return _fraction;
        }
        private set
        {
            _fraction = value;
        }
    }

    public float getContinuePoint
    {
        get
        {
            if (currentBuilding != null)
            {
                return currentBuilding.transform.position.y;
            }
            return 0;
        }
    }

    /// <summary>
    /// Number of configured check-point slots, not the number of buildings currently alive.
    /// </summary>
    public int ToPoint
    {
        get
        {
            return checkPointDic.Count;
        }
    }

    static OS_ArenaManage _Manage = null;
    public static OS_ArenaManage Manage
    {
        get
        {
            if (_Manage == null)
            {
                _Manage = new OS_ArenaManage();
            }
            return _Manage;
        }
    }

    public ArenaType CurrentArenaType
    {
        get
        {
            return _currentArenaType;
        }
        private set
        {
            _currentArenaType = value;
            switch (value)
            {
                // Endless mode always loads the last layout id, which equals the table's row
                // count.
                case ArenaType.EndlessMode:
                    setArenaLeve(DataManage.Manage.getTable<ArenaLayoutData>().table.Count);
                    break;

                case ArenaType.StageMode:
                    setArenaLeve(OS_User.Mange._arenaLevel);
                    break;
            }
        }
    }

    public void setArenaType(ArenaType type)
    {
        CurrentArenaType = type;
    }

    public void reset()
    {
        clearingSurvive();
        setArenaColor();
        CheckPointTier = 0;
        CurrentTier = 0;
    }

    /// <summary>
    /// 动态创建竞技场层级
    /// </summary>
    /// <param name="arenaTempId">等级</param>
    public void setArenaLeve(int arenaTempId)
    {
        if (CurrentArenaType.Equals(ArenaType.StageMode))
        {
            // Stage levels are clamped to 1 through count−1, so in stage mode the last layout row
            // is never loaded.
            arenaTempId = Mathf.Clamp(arenaTempId, 1, DataManage.Manage.getTable<ArenaLayoutData>().table.Count - 1);
        }

        if (lastArenaLeve != arenaTempId)
        {
            lastArenaLeve = arenaTempId;
            ArenaLayoutData layoutData = DataManage.Manage.getTable<ArenaLayoutData>().getData(lastArenaLeve);
            // In stage mode, fraction is the player's arena level rather than the layout's own
            // value.
            fraction = CurrentArenaType.Equals(ArenaType.StageMode) ? OS_User.Mange._arenaLevel : layoutData.fraction;

            checkPointDic.Clear();
            for (int i = 0; i < layoutData.parameterArray.Length; i++)
            {
                CheckPointData data = DataManage.Manage.getTable<CheckPointData>().getData(layoutData.parameterArray[i]);
                saveArenaData(data);
            }
        }
    }

    /// <summary>
    /// 保存竞技场层级数据
    /// </summary>
    void saveArenaData(CheckPointData data)
    {
        // Keys are sequential from 1. The same data is added again and again until the key reaches
        // data.distribution, so distribution acts as a cumulative end key. For example, with an
        // empty dictionary and distribution 3, keys 1–3 are added; a next entry with distribution
        // 5 then fills keys 4–5. If distribution is no greater than the next key, the entry is
        // added once.
        int key = checkPointDic.Count + 1;
        checkPointDic.Add(key, data);

        if (key < data.distribution)
        {
            saveArenaData(data);
        }
    }


    /// <summary>
    /// 随机选择竞技场颜色
    /// </summary>
    void setArenaColor()
    {
        int tempId = lastArenaLeve;
        //随机选择竞技场颜色
        if (CurrentArenaType.Equals(ArenaType.EndlessMode))
        {
            // Random.Range with int bounds excludes the maximum, so endless mode picks among ids 1
            // to count−1.
            tempId = UnityEngine.Random.Range(1, DataManage.Manage.getTable<ArenaLayoutData>().table.Count);
        }
        ArenaLayoutData layoutData = DataManage.Manage.getTable<ArenaLayoutData>().getData(tempId);
        //改变背景颜色
        BaseManage<EventManage>.Manage.InvokeEvent(EventKey.ChangeBackground, layoutData.background);

        ItemData ballSkinData = DataManage.Manage.getTable<ItemData>().getData(OS_User.Mange._useSkin - 3000);

        //改变障碍颜色
        BaseManage<OS_TerraceMaterialManage>.Manage.setMatericalColor(layoutData.obstacleColor, layoutData.obstacleHDR, layoutData.securityHDR, ballSkinData.color);
    }

    /// <summary>
    /// 创建达标点
    /// </summary>
    void createCheckPoint(object obj)
    {
        CheckPointTier++;

        if (CurrentArenaType.Equals(ArenaType.StageMode))
        {
            // Stage mode stops creating buildings once every slot is used, and marks the final
            // slot as the end level.
            if (CheckPointTier <= checkPointDic.Count)
            {
                createBuilding(CheckPointTier, CheckPointTier, CheckPointTier == checkPointDic.Count);
            }
        }
        else
        {
            int tempTier = CheckPointTier;
            if (tempTier > checkPointDic.Count)
            {
                // Past the configured slots, endless mode reuses one of the last five keys at
                // random. For example, with 20 slots it picks 16 through 20, while the tier keeps
                // counting up.
                tempTier = UnityEngine.Random.Range(checkPointDic.Count - 4, checkPointDic.Count + 1);
            }
            createBuilding(tempTier, CheckPointTier);
        }

    }

    void createBuilding(int checkPointDicKey, int tier, bool isPointTier = false)
    {
        OS_Building building = BaseManage<OS_BuildingManage>.Manage.createBuilding();
        building.transform.SetParent(AllBuilding, false);
        building.initBuilding(checkPointDic[checkPointDicKey], tier, isPointTier);
        // Dictionary.Add throws if a building with this tier is already alive.
        surviveBuildingDic.Add(tier, building);
    }

    /// <summary>
    /// 创建继续层
    /// </summary>
    public void onContinue()
    {
        currentBuilding.clearingTerrace();
        // Reuses the building the player died on, reloading slot 1's data one tier below the
        // current one.
        currentBuilding.initBuilding(checkPointDic[1], CurrentTier + 1);
    }

    /// <summary>
    /// 删除存活列表下的层级
    /// </summary>
    public void clearingBuildingOnSurviveDic(int key, bool isChangeTier = true)
    {
        if (surviveBuildingDic.ContainsKey(key))
        {
            surviveBuildingDic[key].destroyBuilding();
            surviveBuildingDic[key] = null;
            surviveBuildingDic.Remove(key);
            if (isChangeTier)
            {
                // A removal with a tier change advances CurrentTier. Any surviving building whose
                // tier is now below CurrentTier counts as passed. The lowest one is cleared
                // recursively, and a new check point is requested for each one cleared this way.
                CurrentTier++;
                int[] array = surviveBuildingDic.Keys.ToArray();
                System.Array.Sort(array);
                if (array[0] < CurrentTier)
                {
                    BaseManage<EventManage>.Manage.InvokeEvent(EventKey.CreateCheckPoint, null);
                    clearingBuildingOnSurviveDic(array[0], true);
                }
            }
        }
    }

    public void clearingSurvive()
    {
        if (surviveBuildingDic == null)
        {
            surviveBuildingDic = new Dictionary<int, OS_Building>();
        }
        // Keys are copied first because the dictionary is modified while the loop runs. Passing
        // false keeps CurrentTier unchanged and requests no new check points.
        int[] keys = surviveBuildingDic.Keys.ToArray();
        for (int i = 0; i < keys.Length; i++)
        {
            clearingBuildingOnSurviveDic(keys[i], false);
        }
        surviveBuildingDic.Clear();
    }
}
