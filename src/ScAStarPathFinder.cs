using System.Collections.Generic;
using UnityEngine;

public class ScAStarPathFinder : MonoBehaviour
{
    [SerializeField] private FamilyMembers familyMember = default;
    [SerializeField] private ScWalkDayData npcSmartWalkDay = default;
    [SerializeField] private GameObject waypointPrefab = default;
    [SerializeField] private Vector3[] safePositions = default;
    [SerializeField] private ScNPCPathVisual npcVisualPath = default;
    [SerializeField] private ScAStarFamilyKeyWaypoints[] keyWaypointSchedules = default;
    [SerializeField] private ScAStarFamilyKeyWaypoints familyActiveSchedule = default;

    private List<ScPathNode> openList = new List<ScPathNode>();
    private List<ScPathNode> closedList = new List<ScPathNode>();
    private List<ScWaypointBhvr> waypointList = new List<ScWaypointBhvr>();
    private List<ScPathNode> allPathNodes = new List<ScPathNode>(); // List of AL ScPathNodes that the NPC wlak 
    // on for the day

    private ScMapTileSave[][] map;
    private ScPathNode[][] aStarMap;
    private int xOrigin;
    private int yOrigin;

    private Transform keyWaypointsParent;
    private ScWaypointBhvr[] keyWaypoints;
    private int dayIndex;

    private ScNPCData familyData;

    // A* variables
    private const int MOVE_STRAIGHT_COST = 10;
    private const int MOVE_DIAGONAL_COST = 14;
    private readonly Vector3 waypointOffset = new Vector3(0.5f, 0.5f, 0);
    private const float ROUND_TO_MINUTES = 15f;

    // Execution Variables
    private ScNPCManager npcManager;
    private ScTime timeManager;
    private ScCalendar calendar;
    private bool waitingToUpdate = false;
    private ScNPCMovement npcMove;
    private bool activeFamilyMember = false;
    private bool subscribeHour = false;

    private void OnDisable()
    {
        // Prevents a disabled object from subscribing and thus calling OnEnable when not wanted.
        if (subscribeHour)
        {
            timeManager.HourUpdateListeners -= CheckForNewDay;
            subscribeHour = false;
        }

        if (waitingToUpdate)
        {
            npcMove.ReachedWaypointListeners -= WhenWaypointReached;
        }
    }

    public void SetUpAStarPathFinder(ScMapTileSave[][] generatedMap, int xStart, int yStart)
    {
        timeManager = ScGameManager.Instance.GetTimeManager();
        calendar = ScGameManager.Instance.GetCalendarManager();
        npcManager = ScGameManager.Instance.GetNPCManager();

        // Get npc data from family save
        switch (familyMember)
        {
            case FamilyMembers.Spouse:
                familyData = npcManager.GetNPCDataRef(ScPlayerStats.Instance.GetPlayerStatsSave().GetSpouseID());
                break;
            case FamilyMembers.Child1:
                familyData = npcManager.GetNPCDataRef(ScPlayerStats.Instance.GetPlayerStatsSave().GetChildOneID());
                break;
            case FamilyMembers.Child2:
                familyData = npcManager.GetNPCDataRef(ScPlayerStats.Instance.GetPlayerStatsSave().GetChildTwoID());
                break;
        }

        activeFamilyMember = familyData != null; // If the familyData is null , the user does not have that family member
        // current active and save resources by not setting up the following setup.

        if (activeFamilyMember)
        {
            // Calls Latest Schedule Info at new day to update
            if (!subscribeHour)
            {
                timeManager.HourUpdateListeners += CheckForNewDay;
                subscribeHour = true;
            }

            map = generatedMap;
            xOrigin = xStart;
            yOrigin = yStart;

            SetUpMapArray();
            SetScheduleForActiveFamilyMemeber();
            SetDayKeyWaypoints();
            CreateSmartPathSequence(true);
        }
    }

    protected void SetUpMapArray()
    {
        int numOfXTiles = map.Length;
        int numOfYTiles = map[0].Length;
        aStarMap = new ScPathNode[numOfXTiles][];

        // Set up array
        for (int i = 0; i < aStarMap.Length; i++)
        {
            aStarMap[i] = new ScPathNode[numOfYTiles];
        }

        // Fill every value with a path node
        for (int y = 0; y < aStarMap.Length; y++)
        {
            for (int x = 0; x < aStarMap[y].Length; x++)
            {
                bool canWalk = map[y][x].CanAIWalk();
                Vector3 pos = new Vector3(y + xOrigin, x + yOrigin);
                aStarMap[y][x] = new ScPathNode(y, x, canWalk, pos);
            }
        }
    }

    public void SetScheduleForActiveFamilyMemeber()
    {
        // Find the schedule that is assigned to the active family member (spouse, child 1, child 2)
        for (int i = 0; i < keyWaypointSchedules.Length; i++)
        {
            if (keyWaypointSchedules[i].GetFamilyData() == familyData)
            {
                familyActiveSchedule = keyWaypointSchedules[i];
                break;
            }
        }

        if (familyActiveSchedule == null)
        {
            Debug.LogWarning("K: You are requesting a keywaypoint schedule for an npc that has not been set up: " + familyData.name + " Set up a keywaypoint schedule on the ScAStarPathFinder script for this npcs. Defaulting to someone else's schedule.");

            // Default to the zeroith position
            familyActiveSchedule = keyWaypointSchedules[0];
        }
    }

    public void SetDayKeyWaypoints()
    {
        dayIndex = (int)calendar.GetDayOfWeek();
        keyWaypointsParent = familyActiveSchedule.GetKeywaypointsForDate(dayIndex);
    }

    public void CreateSmartPathSequence(bool newPath)
    {
        if (newPath)
        {
            SetUpKeyWaypoints();
            GetClosestKeyWaypoint(); // Automatically makes sure the starting and ending waypoints are correct with 
            // the proper key waypoints.
        }

        SaveKeyWaypoint(0);  // This adds the new waypoint that will be the npcs starting position.

        SetUpPathsBetweenKeyWaypoints();
        CreateSmartPath(0);
        AdjustWaitTimes();
    }

    public void SetUpKeyWaypoints()
    {
        // Grab all the waypoints and add them to an array
        int numOfKeyWaypoints = keyWaypointsParent.childCount;
        keyWaypoints = new ScWaypointBhvr[numOfKeyWaypoints];

        for (int i = 0; i < numOfKeyWaypoints; i++)
        {
            ScWaypointBhvr waypt = keyWaypointsParent.GetChild(i).GetComponent<ScWaypointBhvr>();
            keyWaypoints[i] = waypt;
            Vector3 origCoor = waypt.GetWaypointCoord();
            Vector3 safePos = GetSafeKeyWaypointPos(waypt);

            if (origCoor != safePos)
            {
                UpdateKeywaypointPosition(i, safePos);
            }
        }
    }

    public int GetClosestKeyWaypoint()
    {
        float time = timeManager.GetTime();

        // Find the first waypoint that is passed our current waypoint
        for (int i = 0; i < keyWaypoints.Length; i++)
        {
            if (time <= (keyWaypoints[i].GetWaitTime() * 60))
            {
                AdjustStartAndEndIfNeeded(i);
                return i;
            }
        }

        Debug.LogError("K: Can not find the closest waypoint because all of your waypoints wait until time are less " +
            "than the current time: " + time + " defaulting to the last waypoint in the list");
        return keyWaypoints.Length - 1; // If for some reason no waypoints are found then the last waypoint will
        // default as the active key waypoint.
    }


    // Used when a player changes the map (picks up or puts down an object) to check if their object is in the 
    // current path that the NPC is walking, if it is, it refreshes the path. If it's not it does not refresh 
    // the active npc path.
    public void MapChangeCheckAIPath(int xSpace, int ySpace, Vector3 diamensionOfObject)
    {
        if (activeFamilyMember)
        {
            bool doesActivePathContain = false;

            // Check to see if any pathNodes match the list of objects that are in the map space of the new object
            for (int x = 0; x < diamensionOfObject.x; x++)
            {
                for (int y = 0; y < diamensionOfObject.y; y++)
                {
                    ScPathNode pathNode = aStarMap[xSpace + x][ySpace + y];

                    pathNode.isWalkable = map[xSpace + x][ySpace + y].CanAIWalk(); // Update each pathNode to new
                    // walkable state

                    if (allPathNodes.Contains(pathNode))
                    {
                        doesActivePathContain = true;
                    }
                }
            }

            if (doesActivePathContain)
            {
                // If the active AI path contains the object then reset the path from the next available key waypoint
                ResetWaypointPaths();
            }
        }
    }

    public bool WasObjectPlacedOnNPC(ScWaypointBhvr wayptBhvr)
    {
        Vector3 coor = wayptBhvr.GetWaypointCoord();
        int xPos = (int)(coor.x - xOrigin);
        int yPos = (int)(coor.y - yOrigin);

        if (aStarMap[xPos][yPos].isWalkable)
        {
            return false;
        }

        return true;
    }

    public void ResetWaypointPaths()
    {
        // Get current walk path
        ScWalkPath walkPath = npcSmartWalkDay.GetWalkPathByIndex(0);
        npcMove = walkPath.GetNPCMoveController();
        int curIndex = npcMove.GetCurrentWaypoint();
        bool npcWaiting = npcMove.IsNPCWaiting();
        int keyWaypointForWaypt = -1;

        // Checks if NPC is currently on a starting key waypoint that is trying to be moved
        if (npcWaiting && WasObjectPlacedOnNPC(waypointList[curIndex]))
        {
            return;
        }

        // Loop through walk path to find the next keyWaypoint to set your goal to. If none are found that do
        // not pass the checks then the last waypoint should become the newTarget (first keyWaypoint)
        for (int i = curIndex; i < waypointList.Count; i++)
        {
            if (waypointList[i].IsKeyWaypoint())
            {
                if (npcWaiting)
                {
                    // If the NPC is waiting for a waypoint to arrive
                    keyWaypointForWaypt = waypointList[i].GetKeyWaypointIndex();
                    AdjustStartAndEndIfNeeded(keyWaypointForWaypt);

                    break;
                }
                else
                {
                    WaitForNextKeyWaypoint(); // If the current waypoint is a key way point and not arrived yet then 
                    // then subscribe to the event that handles resetting the path once the waypoint is reached.
                }
            }
            else
            {
                WaitForNextKeyWaypoint();
            }
        }

        if (keyWaypointForWaypt > -1)
        {
            OverwriteCurrentPathWithNewPath(keyWaypointForWaypt);
        }
    }

    // Called from time when the hour is 0
    public void CheckForNewDay(float timestamp)
    {
        if (timestamp == 0f)
        {
            Vector3 origCoor = keyWaypoints[0].GetWaypointCoord();
            SetDayKeyWaypoints();
            SetUpKeyWaypoints();

            // Adjusts the Waypoint to change if the object is no longer on
            if (keyWaypoints[0].GetWaypointCoord() != origCoor)
            {
                origCoor -= waypointOffset;
                UpdateKeywaypointPosition(0, origCoor);
                UpdateKeywaypointPosition(keyWaypoints.Length - 1, origCoor);
            }

            int closestKeyWayPoint = GetClosestKeyWaypoint();
            OverwriteCurrentPathWithNewPath(closestKeyWayPoint);
        }
    }

    public void WaitForNextKeyWaypoint()
    {
        if (!waitingToUpdate)
        {
            npcMove.ReachedWaypointListeners += WhenWaypointReached;
            waitingToUpdate = true;
        }
    }

    public void WhenWaypointReached(int waypointReached)
    {
        if (waypointList[waypointReached].IsKeyWaypoint())
        {
            Vector3 coord = waypointList[waypointReached].GetWaypointCoord();
            int xPos = (int)coord.x - xOrigin;
            int yPos = (int)coord.y - yOrigin;

            if (!aStarMap[xPos][yPos].isWalkable)
            {
                waypointList[waypointReached].SetWaitUntilTime(-1f);
                npcSmartWalkDay.SetUpWaypoints(0, waypointReached, waypointList[waypointReached]);
                npcSmartWalkDay.AdjustPathTimingFromIndex(0);
                return;
            }

            npcMove.ReachedWaypointListeners -= WhenWaypointReached;
            waitingToUpdate = false;

            // Do not run the ResetWaypointPaths() until the waypoint event has been unsubscribed
            ResetWaypointPaths();
        }
    }

    public void OverwriteCurrentPathWithNewPath(int curKeyWayPtIndex)
    {
        // Clear paths for reset
        allPathNodes = new List<ScPathNode>();

        // Destroy all active waypoints
        for (int i = 0; i < waypointList.Count; i++)
        {
            Destroy(waypointList[i].gameObject);
        }

        // Clear the waypoint list for reset
        waypointList = new List<ScWaypointBhvr>();

        CreateSmartPathSequence(false);
        int newKeyWayPtWayptIndex = 0;

        // Find the waypoint index for the new waypoint to navigate to
        for (int i = 0; i < waypointList.Count; i++)
        {
            if (waypointList[i].IsKeyWaypoint() && waypointList[i].GetKeyWaypointIndex() == curKeyWayPtIndex)
            {
                newKeyWayPtWayptIndex = i;
                break;
            }
        }

        // Switch NPC path to the newly created path
        npcSmartWalkDay.GetWalkPathByIndex(0).UpdateCurrentIndexIfPathActive(newKeyWayPtWayptIndex);
    }

    public void AdjustStartAndEndIfNeeded(int curKeyWaypointIndex)
    {
        // Find a path between the current key waypoint and the finishing waypoint.
        List<ScPathNode> pathNodeList = FindPath(keyWaypoints[curKeyWaypointIndex].GetWaypointCoord(), keyWaypoints[0].GetWaypointCoord());
        ScPathNode endNode = pathNodeList[pathNodeList.Count - 1];

        if (!EndPositionReached(keyWaypoints[0].GetWaypointCoord(), endNode))
        {
            UpdateKeywaypointPosition(0, endNode.GetWorldPosition());
            UpdateKeywaypointPosition(keyWaypoints.Length - 1, endNode.GetWorldPosition());
        }
    }

    public void SetUpPathsBetweenKeyWaypoints()
    {
        for (int i = 0; i < keyWaypoints.Length; i++)
        {
            int next = i + 1;

            if (keyWaypoints.Length > next)
            {
                // Find a path between waypoints
                Vector3 originalKeyWayCoord = keyWaypoints[i].GetWaypointCoord();
                Vector3 endKeyWayCoord = keyWaypoints[next].GetWaypointCoord();
                List<ScPathNode> pathNodeList = FindPath(originalKeyWayCoord, endKeyWayCoord);

                // If null, then something went wrong while trying to find a path
                if (pathNodeList != null)
                {
                    // If the end position did not reach matching coordinates then adjust the waypoints accordingly
                    ScPathNode endNode = pathNodeList[pathNodeList.Count - 1];
                    if (!EndPositionReached(endKeyWayCoord, endNode))
                    {
                        UpdateKeywaypointPosition(next, endNode.GetWorldPosition());
                    }

                    // If no key way points were set in the path, then create the new waypoint path from the list of 
                    // ScPathNodes
                    WalkDirection prevDirection = GetWalkDirection(pathNodeList[0],
                        pathNodeList[Mathf.Clamp(1, 0, pathNodeList.Count - 1)]);
                    for (int j = 0; j < pathNodeList.Count; j++)
                    {
                        allPathNodes.Add(pathNodeList[j]); // Keeps track of all the path nodes the NPC will walk on.
                        int nextJ = j + 1;

                        if (pathNodeList.Count > nextJ)
                        {
                            // Adjusts the path waypoints to only set waypoints where the direction changes
                            WalkDirection currentDirection =
                                GetWalkDirection(pathNodeList[j], pathNodeList[nextJ]);

                            if (currentDirection != prevDirection)
                            {
                                AddNewSmartWaypoint(pathNodeList[j].GetWorldPosition(),
                                    -1, NPCState.General, 0, 0, -1, -1);
                                prevDirection = currentDirection;
                            }
                        }
                        else
                        {
                            SaveKeyWaypoint(next);
                        }
                    }
                }
                else
                {
                    Debug.LogError("K: The smart path node list came back null, this should not be possible.");
                }
            }
        }
    }

    public Vector3 GetSafeKeyWaypointPos(ScWaypointBhvr wayptBhvr)
    {
        Vector3 coord = wayptBhvr.GetWaypointCoord();
        int xPos = (int)(coord.x - xOrigin);
        int yPos = (int)(coord.y - yOrigin);

        ScPathNode curNode = aStarMap[xPos][yPos];

        // If the current object that is on this position isn't walkable, it lets the NPC bust out and AI around.
        if (curNode.isWalkable)
        {
            return coord;
        }

        List<ScPathNode> neighborNodes = GetNeighbors(curNode, true);

        for (int i = 0; i < neighborNodes.Count; i++)
        {
            if (neighborNodes[i].isWalkable)
            {
                return neighborNodes[i].GetWorldPosition();
            }
        }

        // Time to start checking the safePositions array that was set for this script to look at. This is positions
        // that are hand picked so if an NPC gets lost, it will bring them to a safe place they can get back on their
        // path from.
        float closestDistance = float.PositiveInfinity;
        int index = 0;

        for (int i = 0; i < safePositions.Length; i++)
        {
            float dist = Vector3.Distance(coord, safePositions[i]);

            if (dist < closestDistance)
            {
                closestDistance = dist;
                index = i;
            }
        }

        return safePositions[index];
    }

    public List<ScPathNode> FindPath(Vector3 startPos, Vector3 endPos)
    {
        int startingXCoord = (int)(startPos.x - xOrigin);
        int startingYCoord = (int)(startPos.y - yOrigin);
        int endNodeXCoord = (int)(endPos.x - xOrigin);
        int endNodeYCoord = (int)(endPos.y - yOrigin);

        ScPathNode endNode = aStarMap[endNodeXCoord][endNodeYCoord];
        ScPathNode startNode = aStarMap[startingXCoord][startingYCoord];

        // This node checks for the closest place to the finish when looking for an alternate route. The route will be
        // as close as it can get if it can't make it all the way.
        ScPathNode closestNodeToFinish = startNode;

        openList = new List<ScPathNode> { startNode };
        closedList = new List<ScPathNode>();

        // Ensure that each pathfinding run does not include any past debris,
        // but only relevant data.
        ResetAllNodes();

        // Set G cost of the starting node to 0 because we are at the starting node,
        // H cost however will be the distance to the ending node.
        startNode.gCost = 0;
        startNode.hCost = CalculateDistanceBetweenNodes(startNode, endNode);

        startNode.CalculateFCost();

        while (openList.Count > 0)
        {
            ScPathNode curNode = GetLowestFCostNode();

            if (curNode == endNode)
            {
                return CalculateFinalPath(endNode);
            }

            openList.Remove(curNode);
            closedList.Add(curNode);

            List<ScPathNode> neighbors = GetNeighbors(curNode, false);

            for (int i = 0; i < neighbors.Count; i++)
            {
                if (closedList.Contains(neighbors[i]))
                {
                    continue;
                }

                if (!neighbors[i].isWalkable)
                {
                    closedList.Add(neighbors[i]);
                    continue;
                }

                int tempG = curNode.gCost + CalculateDistanceBetweenNodes(curNode, neighbors[i]);

                if (tempG < neighbors[i].gCost)
                {
                    neighbors[i].UpdateNodeCosts(tempG, CalculateDistanceBetweenNodes(neighbors[i], endNode),
                        curNode);

                    if (!openList.Contains(neighbors[i]))
                    {
                        openList.Add(neighbors[i]);
                    }
                }

                // Compare H costs of neighbor nodes against closestNodeToFinish to lookf for the closest route to
                // finish for the alternate route if a node is null.
                if (neighbors[i].hCost < closestNodeToFinish.hCost)
                {
                    closestNodeToFinish = neighbors[i];
                }
            }

            // This is called when the code has exhausted all path routes because of being blocked and there are
            // none left to explore, so we should just explore the closest one to the finish. To the best
            // of its ability, piecing together the shortest route through the ScPathNode with the shortest H costs.

            if (openList.Count == 0)
            {
                return CalculateFinalPath(closestNodeToFinish);
            }
        }

        // Out of nodes on the openList
        return null;
    }

    public void ResetAllNodes()
    {
        for (int y = 0; y < aStarMap.Length; y++)
        {
            for (int x = 0; x < aStarMap[y].Length; x++)
            {
                aStarMap[y][x].ClearNode();
            }
        }
    }

    // Distance being calculated in 10s, so every step away from a point is considered at least 10 units away
    // from this one.
    public int CalculateDistanceBetweenNodes(ScPathNode a, ScPathNode b)
    {
        int xDist = Mathf.Abs(a.x - b.x);
        int yDist = Mathf.Abs(a.y - b.y);

        int dist = Mathf.Abs(xDist + yDist);
        return MOVE_STRAIGHT_COST * dist;
    }

    public ScPathNode GetLowestFCostNode()
    {
        ScPathNode lowestFCostNode = openList[0];

        for (int i = 1; i < openList.Count; i++)
        {
            if (openList[i].fCost < lowestFCostNode.fCost)
            {
                lowestFCostNode = openList[i];
            }
        }

        return lowestFCostNode;
    }

    // Backtracking from the endNode to the starting node. This works because each point along the way stored
    // the coordinate it came from.
    public List<ScPathNode> CalculateFinalPath(ScPathNode endNode)
    {
        List<ScPathNode> pathNodes = new List<ScPathNode> { endNode };
        ScPathNode curNode = endNode;

        while (curNode.nodeCameFrom != null)
        {
            pathNodes.Add(curNode.nodeCameFrom);
            curNode = curNode.nodeCameFrom;
        }

        pathNodes.Reverse();
        return pathNodes;
    }

    // Find neighbors to the node in the x and y axis clockwise
    public List<ScPathNode> GetNeighbors(ScPathNode curNode, bool includeDiagonals)
    {
        List<ScPathNode> neighborList = new List<ScPathNode>();

        int maxXLen = aStarMap.Length - 1;
        int maxYLen = aStarMap[0].Length - 1;
        int left = curNode.x - 1;
        int down = curNode.y - 1;
        int up = curNode.y + 1;
        int right = curNode.x + 1;

        // Left
        if (left >= 0)
        {
            neighborList.Add(aStarMap[left][curNode.y]);

            if (includeDiagonals)
            {
                if (down >= 0)
                {
                    neighborList.Add(aStarMap[left][down]);
                }

                if (up <= maxYLen)
                {
                    neighborList.Add(aStarMap[left][up]);
                }
            }
        }

        // Right
        if (right <= maxXLen)
        {
            neighborList.Add(aStarMap[right][curNode.y]);

            if (includeDiagonals)
            {
                if (down >= 0)
                {
                    neighborList.Add(aStarMap[right][down]);
                }

                if (up <= maxYLen)
                {
                    neighborList.Add(aStarMap[right][up]);
                }
            }
        }

        // Down
        if (down >= 0)
        {
            neighborList.Add(aStarMap[curNode.x][down]);
        }

        // Up
        if (up <= maxYLen)
        {
            neighborList.Add(aStarMap[curNode.x][up]);
        }

        return neighborList;
    }

    public bool EndPositionReached(Vector3 endVector, ScPathNode endNode)
    {
        return endNode.GetWorldPosition() + waypointOffset == endVector;
    }

    public void UpdateKeywaypointPosition(int keyWayptIndex, Vector3 endNodePosition)
    {
        Vector3 pos = endNodePosition + waypointOffset;
        keyWaypoints[keyWayptIndex].gameObject.transform.position = pos;
        keyWaypoints[keyWayptIndex].ChangeNPCState(NPCState.General);
    }

    public void SaveKeyWaypoint(int index)
    {
        ScWaypointBhvr way = keyWaypoints[index];
        Vector3 coord = way.GetWaypointCoord();

        if ((Mathf.Abs(coord.x) % 1) == 0)
        {
            Debug.LogWarning("K: Key waypoints for smart AI can only be put on 0.5f x,y coordinates and " +
                "will be adjusted when the path is generated. You key waypoint won't match the actual" +
                " waypoint on the x axis.");
        }
        else
        {
            // Give quarter grid as opposed to half grid by subtracting 0.5 from the original coor because
            // waypointOffset will add the half position back.
            coord.x -= 0.5f;
        }

        if ((Mathf.Abs(coord.y) % 1) == 0)
        {
            Debug.LogWarning("K: Key waypoints for smart AI can only be put on 0.5f x,y coordinates and " +
                "will be adjusted when the path is generated. You key waypoint won't match the actual" +
                " waypoint on the y axis.");
        }
        else
        {
            // Give quarter grid as opposed to half grid by subtracting 0.5 from the original coor because
            // waypointOffset will add the half position back.
            coord.y -= 0.5f;
        }

        AddNewSmartWaypoint(coord, way.GetWaitTime(), way.GetNPCState(),
            way.GetXFace(), way.GetYFace(), index, way.GetSpecificArrivalTime());
    }

    public void AddNewSmartWaypoint(Vector3 coord, float waitUntilTime, NPCState npcState, int xFace, int yFace,
        int keyWaypoint, float desiredArrivalTime)
    {
        // Adds half of grid size since the waypoints should be directly inline with the tile map.
        Vector3 halfGrid = coord + waypointOffset;
        GameObject waypointObject = Instantiate(waypointPrefab, halfGrid,
            Quaternion.identity, npcVisualPath.gameObject.transform);
        ScWaypointBhvr wayptBehavior = waypointObject.GetComponent<ScWaypointBhvr>();

        wayptBehavior.SetUpWaypoint(waitUntilTime, npcState, xFace, yFace,
            keyWaypoint, desiredArrivalTime);
        waypointList.Add(wayptBehavior);
    }

    public void CreateSmartPath(int pathNumber)
    {
        // Create Array size of waypointList count.
        npcSmartWalkDay.AdjustWaypointCount(pathNumber, waypointList.Count);

        for (int i = 0; i < waypointList.Count; i++)
        {
            npcSmartWalkDay.SetUpWaypoints(pathNumber, i, waypointList[i]);
        }

        npcSmartWalkDay.AdjustPathTimingFromIndex(pathNumber);
    }

    // Loop through the waypoint list in reverse, anytime a new keyWaypoint is found then find the distance 
    // between it and the last keyWaypoint
    public void AdjustWaitTimes()
    {
        ScWaypoint[] oldPathWaypoints = npcSmartWalkDay.GetWalkPathByIndex(0).GetAllWaypoints();

        for (int i = waypointList.Count - 1; i > 0; i--)
        {
            if (waypointList[i].IsKeyWaypoint())
            {
                int keyWaypointIndex = i;
                int nextKeyWaypointIndex = GetNextKeyWaypointIndex(i - 1);

                float arrivalTimeDesired = waypointList[i].GetSpecificArrivalTime();

                if (arrivalTimeDesired != -1)
                {
                    // Multiply by 60 to convert out of going by hours.
                    arrivalTimeDesired *= 60f;


                    float totalTime = 0f;

                    for (int j = nextKeyWaypointIndex; j <= keyWaypointIndex; j++)
                    {
                        int nextI = j + 1;

                        if (nextI <= keyWaypointIndex)
                        {
                            // Gets the time between the departure and arrival between the two waypoints, summing it 
                            // up. This shows how much waiting will be needed at the desired keyWaypoint wait time to 
                            // make the arrival time as exactly as desired.
                            totalTime += oldPathWaypoints[nextI].GetWayPtArrivalTime() -
                                oldPathWaypoints[j].GetWayPtDepartureTime();
                        }
                    }

                    // Find wait time
                    float newKeyWaypointWaitTime = arrivalTimeDesired - totalTime;

                    float remainder = newKeyWaypointWaitTime % ROUND_TO_MINUTES;

                    // Round time so 7.5 or greater goes up, and anything less than goes down.
                    if (7.5f > remainder)
                    {
                        newKeyWaypointWaitTime -= remainder;
                    }
                    else
                    {
                        newKeyWaypointWaitTime += ROUND_TO_MINUTES - remainder;
                    }

                    // Convert back into hours by dividing by 60
                    waypointList[nextKeyWaypointIndex]
                        .SetWaitUntilTime(newKeyWaypointWaitTime / 60f);
                }
            }
        }

        CreateSmartPath(0);
    }

    public int GetNextKeyWaypointIndex(int indexBackwards)
    {
        for (int i = indexBackwards; i >= 0; i--)
        {
            if (waypointList[i].IsKeyWaypoint())
            {
                return i;
            }
        }

        return -1;
    }

    // Checks if a waypoint is facing left, right, up, or down.
    public WalkDirection GetWalkDirection(ScPathNode pathA, ScPathNode pathB)
    {
        float x = pathA.x - pathB.x;
        float y = pathA.y - pathB.y;

        if (x == 0) // Vertical
        {
            if (y > 0)
            {
                return WalkDirection.Up;
            }
            else
            {
                return WalkDirection.Down;
            }
        }
        else if (y == 0) // Horizontal
        {
            if (x > 0)
            {
                return WalkDirection.Right;
            }
            else
            {
                return WalkDirection.Left;
            }
        }
        else if (x > 0 && y > 0)
        {
            return WalkDirection.UpRight;
        }
        else if (x > 0 && y < 0)
        {
            return WalkDirection.DownRight;
        }
        else if (x < 0 && y > 0)
        {
            return WalkDirection.UpLeft;
        }

        return WalkDirection.DownLeft;
    }

    private void OnDrawGizmosSelected()
    {
        // Draw map tiles behind avatar
        if (aStarMap != null)
        {
            for (int y = 0; y < aStarMap.Length; y++)
            {
                for (int x = 0; x < aStarMap[y].Length; x++)
                {
                    Color drawColor = Color.red;

                    if (aStarMap[y][x].isWalkable)
                    {
                        drawColor = Color.green;
                    }

                    Gizmos.color = drawColor;
                    Vector3 coord = aStarMap[y][x].GetWorldPosition();
                    Vector3 halfGrid = new Vector3(coord.x + 0.5f, coord.y + 0.5f);
                    Vector3 actualSize = new Vector3(0.8f, 0.8f, 0);
                    Gizmos.DrawCube(halfGrid, actualSize);
                }
            }

            for (int i = 0; i < allPathNodes.Count; i++)
            {
                Gizmos.color = Color.blue;
                Vector3 coord = allPathNodes[i].GetWorldPosition();
                Vector3 halfGrid = 
                    new Vector3(coord.x + 0.5f, coord.y + 0.5f);
                Vector3 actualSize = new Vector3(0.8f, 0.8f);
                Gizmos.DrawCube(halfGrid, actualSize);
            }
        }
    }
}
