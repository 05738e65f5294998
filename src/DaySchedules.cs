using System.Collections.Generic;


/// <summary>
/// Holds the walk days in the schedule and an index of their paths keyed by scene name, so a scene
/// can fetch its paths without scanning every day.
/// </summary>
public class DaySchedules
{
    // Lists of walking days and paths related to those days
    List<ScWalkDayData> walkDaysData = new List<ScWalkDayData>();
    Dictionary<string, List<ScWalkPath>> walkPathsByScene = new Dictionary<string, List<ScWalkPath>>();

    public DaySchedules()
    {
        walkDaysData = new List<ScWalkDayData>();
        walkPathsByScene = new Dictionary<string, List<ScWalkPath>>();
    }

    public void AddWalkDayToDaySchedule(ScWalkDayData walkDayData)
    {
        // Contains uses the day type's equality, so adding the same day twice is ignored and its
        // paths are not indexed twice.
        if (walkDaysData.Contains(walkDayData))
        {
            // Dont add the walk day as new day if it is already in the list
        }
        else
        {
            walkDaysData.Add(walkDayData);
            AddPathsSceneDictionary(walkDayData);
        }
    }

    private void AddPathsSceneDictionary(ScWalkDayData walkDayData)
    {
        List<ScWalkPath> pathOfDay = walkDayData.GetAllWalkPaths();

        // For every path under this walking day, add them to the list
        for (int i = 0; i < pathOfDay.Count; i++)
        {
            string nextScene = pathOfDay[i].GetScene();

            if (walkPathsByScene.ContainsKey(nextScene))
            {
                walkPathsByScene[nextScene].Add(pathOfDay[i]);
            }
            else
            {
                var newPathsForScene = new List<ScWalkPath>();
                newPathsForScene.Add(pathOfDay[i]);
                walkPathsByScene.Add(nextScene, newPathsForScene);
            }
        }
    }

    public void RemoveWalkDayFromSchedule(ScWalkDayData walkDay)
    {
        walkDaysData.Remove(walkDay);
        // The whole scene index is rebuilt from the remaining days because indexed paths are not
        // tracked back to the day that added them.
        RebuildSceneDictionary();
    }

    private void RebuildSceneDictionary()
    {
        walkPathsByScene.Clear();

        for (int i = 0; i < walkDaysData.Count; i++)
        {
            AddPathsSceneDictionary(walkDaysData[i]);
        }
    }

    public List<ScWalkPath> GetWalkPathsForScene(string sceneName)
    {
        // A known scene returns the indexed list itself, so changes made to it by a caller show up
        // in the index; an unknown scene gets a fresh empty list.
        if (walkPathsByScene.ContainsKey(sceneName))
        {
            // We have walk paths for the scene we are loading in
            return walkPathsByScene[sceneName];
        }
        else
        {
            // If we have no walk paths for this scene, that means we need to return an empty list
            return new List<ScWalkPath>();
        }
    }

    public void ResetScheduleTimes()
    {
        for (int i = 0; i < walkDaysData.Count; i++)
        {
            // Each day re-times its paths starting from its first path.
            walkDaysData[i].AdjustPathTimingFromIndex(0);
        }
    }

    /// <summary>
    /// Returns the scene of the first path, on the first day belonging to this NPC, where
    /// IsNPCOnPath is true for the time. Returns an empty string when nothing matches.
    /// </summary>
    public string FindNPC(ScNPCData npcToFind, float time)
    {
        for (int i = 0; i < walkDaysData.Count; i++)
        {
            if (walkDaysData[i].GetNPCData() == npcToFind)
            {
                List<ScWalkPath> walkPaths = walkDaysData[i].GetAllWalkPaths();

                for (int j = 0; j < walkPaths.Count; j++)
                {
                    if (walkPaths[j].IsNPCOnPath(time))
                    {
                        return walkPaths[j].GetScene();
                    }
                }
            }
        }

        return string.Empty;
    }


}
