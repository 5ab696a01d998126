/*
 * Pools buildings in a queue. createBuilding reuses a retired building or instantiates the prefab,
 * which is loaded once on first need. doBuildingDie deactivates a building and queues it, so a
 * reused building comes back still inactive.
 */
using System.Collections.Generic;
using UnityEngine;

public class OS_BuildingManage : BaseManage<OS_BuildingManage> {
    private GameObject buildingPrefabs;

    private Queue<OS_Building> buildCemetery;
    private OS_BuildingManage() {
        buildCemetery = new Queue<OS_Building>();
    }

    public OS_Building createBuilding() {
        OS_Building building = null;
        if (buildCemetery.Count > 0) {
            building = buildCemetery.Dequeue();
        } else {
            if (buildingPrefabs == null) {
                buildingPrefabs = Resources.Load<GameObject>("Building/OS_Building");
            }
            GameObject g = Object.Instantiate(buildingPrefabs);
            building = g.GetComponent<OS_Building>();
        }
        return building;
    }

    public void doBuildingDie(OS_Building building) {
        // The Contains check stops one building from being queued twice and handed to two callers.
        if (!buildCemetery.Contains(building)) {
            building.gameObject.SetActive(false);
            buildCemetery.Enqueue(building);
        }
    }
}
