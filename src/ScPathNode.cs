/*
 * Holds one grid cell's indices, walkability and world position, plus the A* costs and back link
 * that a path search writes into it. ClearNode must run on every node before each search so costs
 * and links from an earlier run are not reused.
 */
using UnityEngine;

[System.Serializable]
public class ScPathNode
{
    // Path Node Basics
    public int x;
    public int y;
    public bool isWalkable;

    // A* pathfinding variables
    public int gCost;
    public int hCost;
    public int fCost;

    // Came from key for backtracking
    public ScPathNode nodeCameFrom;

    private Vector3 worldPosition;

    // path finder will set this bhaviour on the node once it becomes valid for object placement
    private ScWaypointBhvr waypointBhvr; 

    public ScPathNode(int xCoord, int yCoord, bool canWalk, Vector3 worldPos)
    {
        this.x = xCoord;
        this.y = yCoord;
        this.isWalkable = canWalk;
        this.worldPosition = worldPos;
    }

    public Vector3 GetWorldPosition()
    {
        return worldPosition;
    }

    public void ClearNode()
    {
        // With hCost 0, fCost also becomes int.MaxValue, so any real path cost compares lower.
        this.gCost = int.MaxValue;
        this.hCost = 0;
        this.fCost = CalculateFCost();
        this.nodeCameFrom = null;
    }

    public int CalculateFCost()
    {
        return this.gCost + this.hCost;
    }

    public void UpdateNodeCosts(int newGcost, int newHcost, ScPathNode nodeParent)
    {
        this.gCost = newGcost;
        this.hCost = newHcost;
        this.fCost = CalculateFCost();
        // Following these links from the end node back to the start rebuilds the path.
        this.nodeCameFrom = nodeParent;
    }

    public void SetWaypointBhvrOnNode(ScWaypointBhvr waypointBhvrToSet)
    {
        this.waypointBhvr = waypointBhvrToSet;
    }

    public ScWaypointBhvr GetWaypointBhvr()
    {
        return waypointBhvr;
    }
}
