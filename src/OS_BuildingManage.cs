/*
 * Pools building objects in a queue: created buildings are reused before new ones are instantiated
 * from the prefab. A building returned with doBuildingDie is deactivated and queued for the next
 * createBuilding call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OS_BuildingManage : BaseManage<OS_BuildingManage>
{
    private GameObject buildingPrefabs;
    private Queue<OS_Building> buildCemetery;

    private OS_BuildingManage()
    {
        buildCemetery = new Queue<OS_Building>();
    }


    public OS_Building createBuilding()
    {
        OS_Building building = null;
        // A pooled building comes back still inactive, as doBuildingDie left it; the prefab is
        // loaded only the first time the pool is empty.
        if (buildCemetery.Count > 0)
        {
            building = buildCemetery.Dequeue();
        }
        else
        {
            if (buildingPrefabs == null)
            {
                buildingPrefabs = Resources.Load<GameObject>("Building/OS_Building");
            }
            building = GameObject.Instantiate(buildingPrefabs).GetComponent<OS_Building>();
        }

        return building;
    }

    public void doBuildingDie(OS_Building building)
    {
        // The Contains check keeps a building from being queued twice, which would hand it out to
        // two callers.
        if (!buildCemetery.Contains(building))
        {
            building.gameObject.SetActive(false);
            buildCemetery.Enqueue(building);
        }
    }
}
