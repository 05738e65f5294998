using System.Collections.Generic;
using UnityEngine;

// NOTES
//1. These spawn methods work for editable maps only - the generated random maps have a special case
//2. Dynamic objects that have their own logic that runs in start() like animals in the pods, enemies, etc must have 
// their prefab reference on the -ScMapGenerator- component. This script generates those as they have their own setup 
// methods after spawned. So long as the instaniate methods find their parent folders they should work very similar to the
// Unity instaninate method, but with some auto set-up
//3. Basic world objects like flat objects, structures, environmental objs, etc can have their prefabs on the object spawner script
//4. Any world object that doesn't exist in the editable map in the beginning of the game must be added here via custom logic.
// For instance, the altars on the dreamers island.

public class ScObjectSpawner : MonoBehaviour
{
    [Header("ALL SCENES")]
    [SerializeField] private GameObject itemPickupPrefab;
    [SerializeField] private GameObject spaceboardPrefab;
    // This is where all the dropped items you don't want deleted when changing scene go - this is static remember when looping through enumerable lists maps names have to match
    [SerializeField] private GameObject droppedItemsParent;

    [SerializeField] private bool savePickupItems;

    // These are logical objects, aka if you need to look up a static object reference to interact with it. Logic that the object carries.

    [Header("ALL EDITABLE MAPS")]
    [SerializeField] private ScMapGenerator mapGenerator;
    [SerializeField] private GameObject hiddenDoorPrefab;
    [SerializeField] private ScDoorController doorController;
    [Tooltip("The top Z depth so when the restoration ray is equipped we switch the Z depth of the environObj parent to this Z so it can take priority in the raycast")][SerializeField] private Vector3 topZDepth;
    [SerializeField] private GameObject environObjParent;

    // Keep in mind Z positions of the sprites and parents, for instance in the windswept wastes:binder parent is at zero. The spaceboard is false so it shouldn't be an issue
    [Header("SHIP MAPS")]
    [SerializeField] private GameObject microbeParent;
    [SerializeField] private GameObject spaceboardParent;

    [Header("BUILDABLE MAPS")]
    [SerializeField] private GameObject builtObjectsParent;
    [SerializeField] private GameObject builtObjectsTallParent;
    [SerializeField] private GameObject flatObjectsParent;
    [SerializeField] private GameObject groundItemsParent;

    [Header("POD MAPS")]
    [SerializeField] private GameObject animalsParent;
    // Tool Manager has an animal factory, to create animals like the jellys come from the pod egg sac. For now I'm going to make the jelly spawn at those 
    // Places so I don't need to create a whole factory for what -might- be one instance

    [Header("PLANET MAPS")]
    [SerializeField] private GameObject enemiesParent;
    // Z position needs to be higher than planet but lower than ground and floor
    [SerializeField] private GameObject stoneObjParent;
    [SerializeField] private GameObject floorObjParent;

    private ScMapSave mapSave;
    private ScSceneManager sceneManager;
    private bool subscribeBeforeCurtainDown;

    private List<ScItemPickup> pickupItemsList = new List<ScItemPickup>();
    private Vector3 environObjZDepth = new Vector3(0, 0, 4);

    // In the ship it makes sense to keep the items that have been dropped so they aren't there upon returning
    // The stuff you find in The Restoration Plains, the sudo/gold orchard area, and The Wastes are all building targets and all 
    // the same kind of object, so they all share the same harvested item, and the hell forge area has the gems item. 
    // I think when it comes to the planet maps it's not necessary to keep the dropped items aside from maybe the ones in the sudo area. Green sudo.
    // Drop it to plant it! It's part of the opened so that's a stretch, but in theory, you may be planting your gold garlic and returning to drop more gold garlic next go 
    // round! Can't predict everything :)

    // Also, these dropped items are basically all creation of the artifacts aside from drops from combat so those are spawned in the end drop item on artifacts in the file that
    // this script is in at the bottom
    private void OnDisable()
    {
        // This is for the hub save system and keeping the dropped items in the save system on whatever map generator is active

        // Unsubscribe from saving the pickups when they opened the hub before the curtain went down and put us in a new scene.
        if (subscribeBeforeCurtainDown)
        {
            // sceneManager is only assigned in Start when savePickupItems is true, so this flag
            // also keeps the unsubscribe away from a null reference.
            sceneManager.BeforeCurtainDownListeners -= SavePickupItems;
            subscribeBeforeCurtainDown = false;
        }

    }


    private void Start()
    {
        // Read once in Start. Changing savePickupItems later does not add or remove the
        // subscription.
        if (savePickupItems)
        {
            // Subscribe to saving the pickups from the hub before opening it and leaving the scene
            sceneManager = ScGameManager.Instance.GetSceneManager();
            sceneManager.BeforeCurtainDownListeners += SavePickupItems;

            subscribeBeforeCurtainDown = true;
        }
    }

    #region Get/Set

    // The reference to the map generator is needed on a lot of objects so by keeping a reference here they only need a ref to the object spawner class, reducing ref initialization
    public ScMapGenerator GetMapGeneratorRef()
    {
        return mapGenerator;
    }

    #endregion

    #region Spawn Enviroment

    public void CreateFloorTile(ScMapTileSave floorSave, Vector3 coord)
    {
        // This offsets it from top left corner of tile to center of tile
        Vector3 renderOffsetCenterTexture = new Vector3(0.5f, 0, 0);

        // Only x is offset by half a tile; y and z come from coord as they are.
        GameObject floorObj = Instantiate(floorSave.GetFloorData().GetObjPrefab(), coord + renderOffsetCenterTexture, Quaternion.identity);

        // I like drag and drop so spawn with nulls and assign the parents later
        if (floorObjParent == null) CreateMissingParentFolder();

        // SetParent with worldPositionStays false turns the spawn position into a local position
        // under the folder, so the folder's own position is added on. With the floor folder made
        // by CreateMissingParentFolder at Z 8, a tile at coord (2,3,0) ends up at world (2.5,3,8).
        // The other spawns below that pass false work the same way.
        floorObj.transform.SetParent(floorObjParent.transform, false);

        // There is no grid logic with the floors, or ground objs, but they need the script to create the mapObjState
        floorObj.GetComponent<ScFloorBhvr>().SetUpFloor(coord, this, floorSave);
    }
    public void CreateWorldObject(ScMapTileSave tileSave, Vector3 coord)
    {
        ScMapObjData environData = tileSave.GetEnvironObjData();

        // Half the footprint in x and z centres the object over its tiles while y stays on the
        // coord row. For example, dimensions (3,2,0) give an offset of (1.5,0,0).
        Vector3 dimensionsCenter = environData.GetDimensions() / 2;
        dimensionsCenter.y = 0;

        GameObject environObj = Instantiate(environData.GetObjPrefab(), coord + dimensionsCenter, Quaternion.identity);

        ScEnvironObjBhvr environManager = environObj.GetComponent<ScEnvironObjBhvr>();

        if (environManager == null)
        {
            Debug.LogError("The world obj prefab you are trying to spawn does not have a ScWorldObjectBhvr script attached to the game object: " + environData.name);
        }

        // Only Environ and Stone get a folder. Any other WorldObjFolders value leaves the object
        // at the scene root, where its position is read as world space. Setup runs after
        // parenting.
        switch (environManager.GetWorldObjFolder())
        {
            case WorldObjFolders.Environ:
                if (environObjParent == null) CreateMissingParentFolder();
                environObj.transform.SetParent(environObjParent.transform, false);
                break;
            case WorldObjFolders.Stone:
                if (stoneObjParent == null) CreateMissingParentFolder();
                environObj.transform.SetParent(stoneObjParent.transform, false);
                break;
        }

        environManager.SetUpEnvironObj(tileSave, coord, this);



    }

    public void CreateGroundObject(ScItemData groundData, ScMapTileSave groundSave, Vector3 coord)
    {
        // This offsets it from top left corner of tile to center of tile
        Vector3 renderOffsetCenterTexture = new Vector3(0.5f, 0, 0);

        // Ground objects always use the Down-facing prefab, centred with the same half-tile x
        // offset as floors.
        GameObject groundObj = Instantiate(groundData.buildData.GetBuildingPrefab(WalkDirection.Down), coord + renderOffsetCenterTexture, Quaternion.identity);

        if (groundItemsParent == null) CreateMissingParentFolder();
        groundObj.transform.SetParent(groundItemsParent.transform, false);

        // There is no grid logic with the floors, or ground objs, but they need the script to create the mapObjState
        groundObj.GetComponent<ScGroundObjs>().SetUpGroundObject(groundSave, coord, mapGenerator, this);
    }

    public void CreateBuildingObject(ScItemData building, ScMapTileSave tileSave, Vector3 coord)
    {

        // Dimensions are looked up for the saved face direction, the same direction used to pick
        // the prefab below. A rotated building therefore gets the offset of its rotated footprint.
        Vector3 renderOffset = building.buildData.GetBuildingDimensions(tileSave.GetBuildingFaceDirection()) / 2;
        renderOffset.y = 0;

        GameObject structureObj = Instantiate(building.buildData.GetBuildingPrefab(tileSave.GetBuildingFaceDirection()), coord + renderOffset, Quaternion.identity);

        ScBuilding buildingBhvr = structureObj.GetComponent<ScBuilding>();

        // Only Build and BuildTall are handled; any other value leaves the structure unparented.
        switch (buildingBhvr.GetWorldObjFolder())
        {
            case WorldObjFolders.Build:
                if (builtObjectsParent == null) CreateMissingParentFolder();
                structureObj.transform.SetParent(builtObjectsParent.transform, false);
                break;
            case WorldObjFolders.BuildTall:
                if (builtObjectsTallParent == null) CreateMissingParentFolder();
                structureObj.transform.SetParent(builtObjectsTallParent.transform, false);
                break;
        }

        buildingBhvr.SetUpBuilding(tileSave, coord, mapGenerator, this);
    }

    public void CreateFlatObject(ScItemData flatObj, ScMapTileSave tileSave, Vector3 coord)
    {
        // Same footprint centring as buildings, but using the flat object's own face direction.
        Vector3 renderOffset = flatObj.buildData.GetBuildingDimensions(tileSave.GetFlatObjFaceDirection()) / 2;
        renderOffset.y = 0;

        GameObject flatBuildingObj = Instantiate(flatObj.buildData.GetBuildingPrefab(tileSave.GetFlatObjFaceDirection()), coord + renderOffset, Quaternion.identity);

        if (flatObjectsParent == null) CreateMissingParentFolder();
        flatBuildingObj.transform.SetParent(flatObjectsParent.transform, false);

        flatBuildingObj.GetComponent<ScBuilding>().SetUpBuilding(tileSave, coord, mapGenerator, this);
    }

    public void CreateEnemy(ScMapTileSave tileSave, Vector3 coord)
    {
        ScEnemyData enemyInfo = tileSave.GetEnemyData();

        CreateEnemyFromData(enemyInfo, coord);
    }

    public void CreateEnemyFromData(ScEnemyData enemyData, Vector3 coord)
    {
        // Unlike world objects and buildings, y is not zeroed here, so the enemy is also shifted
        // by half its height. Dimensions (1,2,0) give (0.5,1,0).
        Vector3 renderOffset = enemyData.GetEnemyDimensions() / 2;

        GameObject enemyObj = Instantiate(enemyData.GetEnemyPrefab(), coord + renderOffset, Quaternion.identity);

        if (enemiesParent == null) CreateMissingParentFolder();
        enemyObj.transform.SetParent(enemiesParent.transform, false);

        // Setup gets the unshifted tile coord, not the rendered position.
        enemyObj.GetComponent<ScEnemyBhvr>().SetUpEnemy(coord, this);
    }

    public void CreateAnimal(ScAnimalSave animalSave, ScMapTileSave tileSave, Vector3 coord)
    {
        ScAnimalData animalData = animalSave.animalData;

        // Half the full footprint, y included, as with enemies.
        Vector3 renderOffset = animalSave.GetAnimalFootprint() / 2;

        if (animalsParent == null) CreateMissingParentFolder();

        GameObject animalObj = Instantiate(animalData.GetAnimalPrefab(animalSave.GetAnimalLifeStage()), coord + renderOffset, Quaternion.identity);

        animalObj.transform.SetParent(animalsParent.transform, false);

        animalObj.GetComponent<ScAnimalBhvr>().SetUpAnimal(animalSave, this);
    }

    // Doesn't work with the room generator logic or the world objects. It fixed in editable maps
    public void CreateMicrobeWorldObj(GameObject microbePrefab, ScMicrobeWorldActive activeMicrobe)
    {
        if (microbeParent == null) CreateMissingParentFolder();
        // The position is used as given, with no centring offset, and is read as local to the
        // microbe folder.
        GameObject microbeWrldObj = Instantiate(microbePrefab, activeMicrobe.GetMicrobePosition(), Quaternion.identity);
        microbeWrldObj.transform.SetParent(microbeParent.transform, false);
    }

    public void CreateSpaceboardObj(ScSpaceboardTracker spaceboardTracker)
    {
        if (spaceboardParent == null) CreateMissingParentFolder();
        // As with microbes, the board position is used as given and is read as local to the
        // spaceboard folder.
        GameObject spaceBoardObj = Instantiate(spaceboardPrefab, spaceboardTracker.GetBoardPos(), Quaternion.identity);
        spaceBoardObj.transform.SetParent(spaceboardParent.transform, false);

        spaceBoardObj.GetComponent<ScSpaceboard>().SetUpSpaceboard(spaceboardTracker);
    }

    public void CreateHiddenDoor(string doorName, Vector3 position, bool playReveal)
    {
        // This way if they leave the scene mid reveal, it should still go through the logic on a scene load and get the door revealed
        // Should be instant reveal
        if (doorController == null) CreateMissingParentFolder();
        // Doors are keyed by name. Calling this again on a scene load for a door that already
        // exists does nothing; only the first call spawns it. A null doorController first triggers
        // the scene lookup in CreateMissingParentFolder.
        if (!doorController.DoesDoorExist(doorName)) CreateHiddenAdvanceDoor(position, doorName, playReveal);
    }

    private void CreateHiddenAdvanceDoor(Vector3 position, string doorName, bool playReveal)
    {
        // These z,x,y values keep the door colliders and walk on colliders lined up with the walls of the scene we use
        Vector3 doorHolder = position;
        // Position (3,4,0) becomes (3.5,4.5,1). Parenting with false below then adds the door
        // controller's own position.
        doorHolder.z = 1;
        doorHolder.x = position.x + 0.5f;
        doorHolder.y = position.y + 0.5f;

        GameObject hiddenDoorObj = Instantiate(hiddenDoorPrefab, doorHolder, Quaternion.identity);

        // Named with the same doorName that CreateHiddenDoor passes to DoesDoorExist.
        hiddenDoorObj.name = doorName;

        if (doorController == null) CreateMissingParentFolder();
        ScDoorHiddenAdvance doorBhvr = hiddenDoorObj.GetComponent<ScDoorHiddenAdvance>();

        hiddenDoorObj.transform.SetParent(doorController.transform, false);
        // Registered before SetUpHiddenDoor, so the controller already holds the door when setup
        // runs.
        doorController.AddDoor(doorBhvr);

        doorBhvr.SetUpHiddenDoor(playReveal);
    }

    #endregion

    #region Drops

    public void DropLoot(int amountToDrop, ScLoot loot, Vector3 position, bool withRandomOffset)
    {
        int itemsToDrop = amountToDrop;
        // The array length is amountToDrop: zero drops nothing, and a negative value throws
        // OverflowException. All rolls are made first, then the items are dropped.
        ScLoot[] lootArray = new ScLoot[itemsToDrop];

        for (int i = 0; i < itemsToDrop; i++)
        {
            // With no loot table, the warning is logged once per requested item and that slot
            // stays null.
            if (loot == null)
            {
                Debug.LogWarning("You are trying to spawn loot from an empty loot table. Either add a loot table or set the number of items to award to 0");
            }
            else
            {
                lootArray[i] = loot.RollForLoot();
            }
        }

        for (int x = 0; x < lootArray.Length; x++)
        {
            // Empty rolls and rolls with no item are skipped.
            if (lootArray[x] != null && lootArray[x].GetLootItem() != null)
                DropSingleItem(lootArray[x].GetLootItem(), lootArray[x].GetAmtInStack(), position, TrackAction.Found, withRandomOffset, true);
        }

    }

    public void DropSingleItem(ScItemData itemData, int amtInStack, Vector3 position, TrackAction action, bool withRandomOffset = true, bool withBurst = true)
    {
        if (itemData != null)
        {
            float randX = 0;
            float randY = 0;

            if (withRandomOffset)
            {
                // Random.Range with floats includes both ends. Drops scatter up to 0.4 either way,
                // less than the 0.5 half-tile offset used for tiles.
                randX = Random.Range(-0.4f, 0.4f);
                randY = Random.Range(-0.4f, 0.4f);
            }

            // Z is always 0 here; the Z of the incoming position is dropped.
            Vector3 lootPosition = new Vector3(position.x + randX, position.y + randY, 0);

            if (droppedItemsParent == null) CreateMissingParentFolder();

            // This Instantiate overload reads the position in world space. Unlike the other
            // spawns, the drop keeps lootPosition as its world position whatever depth
            // droppedItemsParent sits at.
            GameObject itemPickupObj = Instantiate(itemPickupPrefab, lootPosition, Quaternion.identity, droppedItemsParent.transform);

            ScItemPickup itemPickup = itemPickupObj.GetComponent<ScItemPickup>();

            // Pickups are tracked only when this map saves them. The list holds scene objects that
            // SavePickupItems turns into saves.
            if (savePickupItems) pickupItemsList.Add(itemPickup);

            itemPickup.SetUpItemDrop(itemData, amtInStack, action, this, withBurst);

        }
    }

    public void DropSingleItemAtPlayer(ScItemData itemData, TrackAction action)
    {
        // One item at the player's position, with no scatter but still with the burst.
        DropSingleItem(itemData, 1, ScGameManager.Instance.GetPlayerController().transform.position, action, false, true);
    }
    #endregion

    #region Save Load Spawns

    /// <summary>
    /// mapSave is stored here and SavePickupItems writes into it. This must therefore have run
    /// before any tracked pickup is saved.
    /// </summary>
    public void SpawnSavedPickupItems(ScMapSave mapSaveToSet)
    {
        mapSave = mapSaveToSet;

        List<ScItemPickupSave> itemsSaved = mapSave.GetItemPickupsSaved();

        for (int i = 0; i < itemsSaved.Count; i++)
        {
            // No offset and no burst, so each pickup reappears exactly where it was saved. Going
            // through DropSingleItem also tracks them again when savePickupItems is set, so they
            // are saved again at the next curtain.
            DropSingleItem(itemsSaved[i].GetPickupItem(), itemsSaved[i].GetPickupItemAmt(), itemsSaved[i].GetPickupItemPosition(), itemsSaved[i].GetPictkupItemAction(), false, false);
        }

        mapSave.RefreshPickupItemsList();
    }

    public void RemoveItemPickupFromSaveList(ScItemPickup itemPickup)
    {
        if (savePickupItems)
        {
            if (mapGenerator == null)
            {
                MapGenRequiredError();
                return;
            }

            // List.Remove on a pickup that isn't tracked does nothing.
            pickupItemsList.Remove(itemPickup);
        }
    }

    // This is called on a subscription when we close the hub and start swipping to a new scene, leaving the current scene which the item pickups are in there by destroying them. 
    public void SavePickupItems()
    {
        if (savePickupItems)
        {
            if (mapGenerator == null)
            {
                MapGenRequiredError();
                return;
            }

            for (int i = 0; i < pickupItemsList.Count; i++)
            {
                // Get item pickup save building with the reference to the item pickup game object in the scene
                ScItemPickupSave pickupItemSave = new ScItemPickupSave(pickupItemsList[i]);
                // The ScMap save builds the list with the references generated in the method above
                mapSave.AddPickupItemSave(pickupItemSave);
            }
        }
    }

    private void MapGenRequiredError()
    {
        Debug.LogWarning("K: If you want to save pickup items a map generator component is required on the environment to make sure the correct map save is loaded. Some map saves are generated from a building id like animal pods so we can't just use scene name.");
    }


    #endregion

    #region Utility

    public void ChangeParentZDepth(Tools toolType)
    {
        // The restoration ray can lower the Z positions of the obj spawned so the raycast can get farther and more precise. If we leave it there you can detect endless
        // world objs to break with the ye ole oerestoration ray when using the slash - ergo, let's move it back after reset
        if (environObjParent != null && toolType == Tools.RestorationRay) environObjParent.transform.position = topZDepth;

        // Reset depth to normal if tool changed and equals top depth
        else if(environObjParent != null && environObjParent.transform.position == topZDepth) environObjParent.transform.position = environObjZDepth;
    }

    /// <summary>
    /// Fills in every missing reference in one pass, not just the one the caller needed. The
    /// created folders need an active object named "Environment": GameObject.Find returns null
    /// without one, and the SetParent call then throws. Depths set here: dropped items and
    /// spaceboard 0, built objects and animals 1, tall built objects and environ objects 2, flat
    /// objects and enemies 3, ground objects and microbes 5, stones 7, floors 8.
    /// </summary>
    public void CreateMissingParentFolder()
    {
        if(doorController == null)
        {
            // Saves references because the object spawner gets put on the _environment_ which doesn't have the door controller
            doorController = FindObjectOfType<ScDoorController>();

            Debug.LogWarning("Drag the ScDoorController script on the DoorController game object to the object spawner ref please. Object spawner script located" +
                " on the environment game object.");
        }
        
        // Z:0
        if (droppedItemsParent == null)
        {
            droppedItemsParent = new GameObject("DroppedItems");
            droppedItemsParent.transform.position = new Vector3(0, 0, 0);
            GameObject _environment = GameObject.Find("Environment");
            // The folder's position is set before SetParent, and SetParent keeps world position by
            // default. Each created folder therefore holds the world Z written here rather than
            // taking on Environment's offset. Every folder below follows the same order.
            droppedItemsParent.transform.SetParent(_environment.transform);
            Debug.LogWarning("Create a folder called -DroppedItems- under the environment folder and drag the reference to the obj spawner script. Set the Z position to 0 for raycasting order.");
        }

        // Z:1

        if (spaceboardParent == null)
        {
            spaceboardParent = new GameObject("Spaceboard");
            spaceboardParent.transform.position = new Vector3(0, 0, 0);
            GameObject _environment = GameObject.Find("Environment");
            spaceboardParent.transform.SetParent(_environment.transform);
            Debug.LogWarning("Create a folder called -Spaceboard (Z:1) - under the environment folder and drag the reference to the obj spawner script. Set the Z position to 1 for raycasting order.");
        }

        if (builtObjectsParent == null)
        {
            builtObjectsParent = new GameObject("BuiltObjects (Z:1)");
            builtObjectsParent.transform.position = new Vector3(0, 0, 1);
            GameObject _environment = GameObject.Find("Environment");
            builtObjectsParent.transform.SetParent(_environment.transform);
            Debug.LogWarning("Create a folder called -BuiltObjects (Z:1) - under the environment folder and drag the reference to the obj spawner script. Set the Z position to 1 for raycasting order.");
        }

        //Z:2
        if (builtObjectsTallParent == null)
        {
            builtObjectsTallParent = new GameObject("BuiltObjectsTall(Z:2)");
            builtObjectsTallParent.transform.position = new Vector3(0, 0, 2);
            GameObject _environment = GameObject.Find("Environment");
            builtObjectsTallParent.transform.SetParent(_environment.transform);
            Debug.LogWarning("Create a folder called -BuiltObjectsTall (Z:2) - under the environment folder and drag the reference to the obj spawner script. Set the Z position to 2 for raycasting order.");
        }

        if (animalsParent == null)
        {
            animalsParent = new GameObject("Animals");
            animalsParent.transform.position = new Vector3(0, 0, 1);
            GameObject _environment = GameObject.Find("Environment");
            animalsParent.transform.SetParent(_environment.transform);
            Debug.LogWarning("Create a folder called -Animals- under the environment folder and drag the reference to the obj spawner script. Set the Z position to 1 for raycasting order.");
        }

        // Move in front of building objs for 3d effect that matches unity look. Like the food pot sits in front of the fire for instance.
        if (flatObjectsParent == null)
        {
            flatObjectsParent = new GameObject("FlatObjects(Z:3)");
            flatObjectsParent.transform.position = new Vector3(0, 0, 3);
            GameObject _environment = GameObject.Find("Environment");
            flatObjectsParent.transform.SetParent(_environment.transform);

            Debug.LogWarning("Create a folder called -FlatObjects (Z:3) - under the environment folder and drag the reference to the obj spawner script. Set the Z position to 3 for raycasting order.");
        }

        //Z:5

        if (groundItemsParent == null)
        {
            groundItemsParent = new GameObject("GroundObjects");
            groundItemsParent.transform.position = new Vector3(0, 0, 5);
            GameObject _environment = GameObject.Find("Environment");
            groundItemsParent.transform.SetParent(_environment.transform);

            Debug.LogWarning("Create a folder called -GroundObjects (Z:5)- under the environment folder and drag the reference to the obj spawner script. Set the Z position to 5 for raycasting order.");
        }

        if (microbeParent == null)
        {
            microbeParent = new GameObject("Microbes");
            microbeParent.transform.position = new Vector3(0, 0, 5);
            GameObject _environment = GameObject.Find("Environment");
            microbeParent.transform.SetParent(_environment.transform);

            Debug.LogWarning("Create a folder called -Microbes- under the environment folder and drag the reference to the obj spawner script. Set the Z position to 2 for raycasting order.");
        }
        if (environObjParent == null)
        {
            environObjParent = new GameObject("EnvironObjects");
            environObjParent.transform.position = new Vector3(0, 0, 2);
            GameObject _environment = GameObject.Find("Environment");
            environObjParent.transform.SetParent(_environment.transform);
            Debug.LogWarning("Create a folder called -EnvironObjects- under the environment folder and drag the reference to the obj spawner script. Set the Z position to 2 for raycasting order.");
        }

        if (enemiesParent == null)
        {
            enemiesParent = new GameObject("Enemies");
            enemiesParent.transform.position = new Vector3(0, 0, 3);
            GameObject _environment = GameObject.Find("Environment");
            enemiesParent.transform.SetParent(_environment.transform);

            Debug.LogWarning("Create a folder called -Enemies- under the environment folder and drag the reference to the obj spawner script. Set the Z position to 3 for raycasting order.");
        }

        if (stoneObjParent == null)
        {
            stoneObjParent = new GameObject("StoneObjects");
            stoneObjParent.transform.position = new Vector3(0, 0, 7);
            GameObject _environment = GameObject.Find("Environment");
            stoneObjParent.transform.SetParent(_environment.transform);

            Debug.LogWarning("Create a folder called -StoneObjects- under the environment folder and drag the reference to the obj spawner script. Set the Z position to 7 for raycasting order.");
        }

        if (floorObjParent == null)
        {
            floorObjParent = new GameObject("FloorObjects");
            floorObjParent.transform.position = new Vector3(0, 0, 8);
            GameObject _environment = GameObject.Find("Environment");
            floorObjParent.transform.SetParent(_environment.transform);

            Debug.LogWarning("Create a folder called -FloorObjects- under the environment folder and drag the reference to the obj spawner script. Set the Z position to 8 for raycasting order.");
        }

    }

    #endregion
}
