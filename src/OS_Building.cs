/*
 * Builds one layer of the tower as a rotated ring of terrace pieces taken from table data.
 * initBuilding places the layer by its level and creates one OS_Terrace per data row.
 * onThroughCheckPoint, called when the ball passes through, requests the next check point and
 * sends every piece falling. Each landing piece counts down remainTerrace. When the count reaches
 * zero, the arena manager removes this layer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OS_Building : MonoBehaviour
{
    Transform _annulus;
    Transform annulus
    {
        get
        {
            if (_annulus == null)
            {
                _annulus = transform.Find("Annulus");
            }
            return _annulus;
        }
    }

    BoxCollider _boxCollider;
    BoxCollider boxCollider
    {
        get
        {
            if (_boxCollider == null)
            {
                _boxCollider = transform.Find("Collider").GetComponent<BoxCollider>();
            }
            return _boxCollider;
        }
    }

    /// <summary>
    /// Holds the pieces that have not started falling; pieces are dequeued when they fall or are
    /// cleared.
    /// </summary>
    Queue<OS_Terrace> terraceQue;
    int remainTerrace;
    bool _endLevel;

    public bool EndLevel
    {
        get
        {
            return _endLevel;
        }
    }

    void Awake()
    {
        terraceQue = new Queue<OS_Terrace>();
    }

    int level;
    public void initBuilding(CheckPointData cpData, int level, bool endLevel = false)
    {
        this.level = level;
        ParameterData parameterData = DataManage.Manage.getTable<ParameterData>().getData(cpData.parameterId);

        gameObject.name = level + string.Empty;

        // Each level sits 1.4 units lower than the one before it. For example, level 3 sits 2.8
        // below the ball's starting height.
        float posY = SingleClass<OS_GameManage>.Interface.ballFallingPosY - (level - 1) * 1.4f;
        transform.localPosition = new Vector3(0, posY, 0);
        transform.localEulerAngles = new Vector3(0, cpData.yInterval, 0);
        this.remainTerrace = parameterData.TerraceDataAry.Length;
        this._endLevel = endLevel;

        for (int i = 0; i < parameterData.TerraceDataAry.Length; i++)
        {
            createTerrace(parameterData.TerraceDataAry[i]);
        }

        boxCollider.enabled = true;
        gameObject.SetActive(true);
    }

    void createTerrace(int[] intArray)
    {
        OS_TerraceData terraceData = new OS_TerraceData(intArray);
        TerraceType terraceType = terraceData.type == 1 ? TerraceType.Obstacle : TerraceType.Security;
        OS_Terrace terrace = BaseManage<OS_TerraceManage>.Manage.createTerrace(terraceType, terraceData.tempId);
        terrace.transform.SetParent(annulus, false);

        TerraceMaterialType materialType;
        // End-level pieces all use the bottom material, whatever their type.
        if (EndLevel)
            materialType = TerraceMaterialType.Bottom;
        else if (terraceType.Equals(TerraceType.Security))
            materialType = TerraceMaterialType.Security;
        else
            materialType = TerraceMaterialType.Obstacle;

        terrace.init(terraceType, materialType, terraceData);
        terraceQue.Enqueue(terrace);
    }

    public void onThroughCheckPoint(int consecutive, bool isChangeColor = false)
    {
        BaseManage<EventManage>.Manage.InvokeEvent(EventKey.ThroughCheckPoint, consecutive);
        // The end level never breaks apart and never requests another check point.
        if (!EndLevel)
        {
            needCreateCheckPoint();
            destroyTheTerrace(terraceQue, isChangeColor);
        }
    }

    void needCreateCheckPoint()
    {
        BaseManage<EventManage>.Manage.InvokeEvent(EventKey.CreateCheckPoint, null);
        // The collider is disabled so passing through this layer cannot trigger it again.
        boxCollider.enabled = false;
    }

    void destroyTheTerrace(Queue<OS_Terrace> que, bool isChangeColor)
    {
        if (que.Count > 0)
        {
            que.Dequeue().destroyTerrace(() =>
            {
                remainTerrace--;
                // Only the last piece to land removes the layer, and only while the layer is still
                // registered, so a layer cleared earlier is not removed twice.
                if (remainTerrace <= 0 && OS_ArenaManage.Manage.surviveBuildingDic.ContainsKey(level))
                {
                    OS_ArenaManage.Manage.clearingBuildingOnSurviveDic(level, true);
                }
            }, isChangeColor);
            destroyTheTerrace(que,isChangeColor);
        }
    }

    public void destroyBuilding()
    {
        clearingTerrace();
        BaseManage<OS_BuildingManage>.Manage.doBuildingDie(this);
    }

    public void clearingTerrace()
    {
        // Only pieces still in the queue return straight to the pool; pieces that are already
        // falling are not touched here.
        for (int i = 0; i < remainTerrace; i++)
        {
            if (terraceQue.Count > 0)
            {
                terraceQue.Dequeue().destroyTerrace();
            }
        }
    }
}
