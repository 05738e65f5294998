/*
 * Places microbes on a scene's walkable tilemap and caches the layout per scene in the microbe
 * manager. On the first visit it collects every tiled cell, shuffles them, and keeps the first
 * positions that no collider covers, up to a random count. On later visits the saved list is
 * reused. It then spawns a world object for each entry, choosing the prefab by tool level.
 * CreateMicrobes relies on Start having already fetched the managers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

public class ScMicrobeController : MonoBehaviour {
    [SerializeField] private ScIntRange microbesToSpawn;
    [SerializeField] private GameObject microbePrefabNormal;
    [SerializeField] private GameObject microbePrefabUpgrade;

    [SerializeField] private ScObjectSpawner objectSpawner;
    [SerializeField] protected Tilemap walkableMap;

    private List<ScMicrobeWorldActive> microbesInMap = new List<ScMicrobeWorldActive>();
    private List<Vector3> availPos = new List<Vector3>();
    private LayerMask collisionLayer;
    private ScMicrobeManager microbeManager;
    private ScSceneManager sceneManager;
    private Vector3 centerAdjustment = new Vector3(0.5f, 0.5f, 0);


    public Tilemap GetWalkableTilemap() {
        return walkableMap;
    }

    public int RollForMicrobesToSpawn() {
        return microbesToSpawn.RandomInt;
    }

    private void Start() {
        microbeManager = ScGameManager.Instance.GetMicrobeManager();
        sceneManager = ScGameManager.Instance.GetSceneManager();
        // RefreshScene removes this subscription again, so it fires once after the next
        // curtain-down.
        sceneManager.AfterCurtainDownListeners += this.RefreshScene;
        // The mask combines three named layers, so a collider on any one of them blocks a spawn
        // point.
        collisionLayer = (1 << LayerMask.NameToLayer("ObjCollision_NR")) | (1 << LayerMask.NameToLayer("ObjCollisionTall_NR")) | (1 << LayerMask.NameToLayer("Walk_NR"));
    }

    public void CreateMicrobes() {
        if (walkableMap == null) {
            Debug.LogWarning("K: You are trying to spawn microbes on a map with no walkable area. Please add the walkable map to the microbe controller script so it can place microbes within the acceptable areas.");
            return;
        }

        string curSceneName = sceneManager.GetActiveSceneName();
        // A null result means this scene has no saved layout yet. A non-null list, even an empty
        // one, is reused as it is.
        microbesInMap = microbeManager.GetSavedMicrobesList(curSceneName);

        if (microbesInMap == null) {
            GetAvailableMapPositions();
            GenerateCollisionFreeList();
            microbeManager.SaveNewMicrobesInWorldList(curSceneName, microbesInMap);
        }

        SpawnMicrobes();
    }

    private void GetAvailableMapPositions() {
        // cellBounds max values are exclusive, so the loops cover each cell in the bounds once.
        // Only cells that actually hold a tile are kept.
        for (int x = walkableMap.cellBounds.xMin; x < walkableMap.cellBounds.xMax; x++) {
            for (int y = walkableMap.cellBounds.yMin; y < walkableMap.cellBounds.yMax; y++) {
                Vector3Int localPlace = (new Vector3Int(x, y, 0));
                Vector3 place = walkableMap.CellToWorld(localPlace);
                if (walkableMap.HasTile(localPlace)) {
                    availPos.Add(place);
                }
            }
        }
    }

    private void GenerateCollisionFreeList() {
        ShufflePositions();
        // The count is rolled here, independently of RollForMicrobesToSpawn. If the roll is 0 or
        // less, an empty list is saved for the scene.
        int microbesCount = microbesToSpawn.RandomInt;
        microbesInMap = new List<ScMicrobeWorldActive>();

        if (microbesCount > 0) {
            for (int posIndex = 0; posIndex < availPos.Count; posIndex++) {
                // CellToWorld gives a cell's corner. With unit cells, the cell at (2,3) yields the
                // test point (2.5,3.5), its centre.
                Vector3 targetPos = availPos[posIndex] + centerAdjustment;
                targetPos.z = 0;


                if (RaycastPosClearOfCollision(targetPos)) {
                    ScMicrobeWorldActive newWorldMicrobe = new ScMicrobeWorldActive(microbeManager.RollForMicrobe(), targetPos);
                    microbesInMap.Add(newWorldMicrobe);

                    // Stops as soon as the rolled count is reached. If clear positions run out
                    // first, the shorter list is still saved.
                    if (microbesInMap.Count == microbesCount) {
                        break;
                    }
                }
            }

            if (microbesInMap.Count != microbesCount) {
                Debug.LogWarning("K: You do not have enough available positions on this walkable map that are clear of collisions for the amount of microbes to spawn that you are requesting.");
            }
        }
    }

    private void ShufflePositions() {
        // Walks down from the last slot and swaps each one with a random earlier slot. The int
        // Random.Range excludes its upper bound, so rand is never i.
        for (int i = availPos.Count - 1; i > 0; i--) {
            int rand = Random.Range(0, i);
            Vector3 tempTile = availPos[i];
            availPos[i] = availPos[rand];
            availPos[rand] = tempTile;
        }

    }

    private bool RaycastPosClearOfCollision(Vector3 position) {
        Vector3 targetLocation = position;

        // Converts the world point to a screen point and casts a ray from the main camera through
        // it. Any 2D collider on the mask within 100 units makes the position unusable.
        Vector3 screenPoint = Camera.main.WorldToScreenPoint(targetLocation);
        Ray ray = Camera.main.ScreenPointToRay(screenPoint);
        RaycastHit2D rayHit = Physics2D.Raycast(ray.origin, ray.direction, 100f, collisionLayer);
        if (rayHit.collider) {
            return false;
        }

        return true;
    }

    private void SpawnMicrobes() {
        int microbeToolLevel = microbeManager.GetActiveMicrobeToolLevel();
        GameObject microbeObj = microbePrefabNormal;
        // Tool level 3 or higher uses the upgraded prefab; levels up to 2 use the normal one.
        if(microbeToolLevel > 2) {
            microbeObj = microbePrefabUpgrade;
        }

        for (int index = 0; index < microbesInMap.Count; index++) {
            objectSpawner.CreateMicrobeWorldObj(microbeObj, microbesInMap[index]);
        }
    }

    private void RefreshScene() {
        sceneManager.AfterCurtainDownListeners -= this.RefreshScene;
        microbeManager.RefreshScene();
    }
}
