/// <summary>
/// Dirt tile dug with a shovel when the tool action ends. Digging reveals any hidden door at its
/// coordinates, drops loot and marks the tile explored. Other interactions and projectiles do
/// nothing.
/// </summary>
public class ScFloorBhvrDirt : ScFloorBhvr
{
    public override Tools GetToolNeeded()
    {
        return Tools.Shovel;
    }

    public override void InteractWithFloor()
    {
        // do nothing. this object is tool dependent.
    }

    public override void InteractWithToolStop()
    {
        Dig();
    }

    public override void ProjectileHitFloor()
    {
    }

    private void Dig()
    {
        if (mapTileSave.HasHiddenDoor())
        {
            objectSpawner.CreateHiddenDoor(mapTileSave.GetHiddenDoorName(), storedCoordinates, true);
        }

        DropLoot();
        SharedFloorExplored();
    }
}
