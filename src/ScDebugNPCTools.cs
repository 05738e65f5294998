using Shared.Store;
using Shared.Utilities;
using STA.Cinematic;
using STA.Dialogue;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// Debug tools to unlock, add points, set schedule or observations on the npc
/// </summary>
public class ScDebugNPCTools : MonoBehaviour
{

    // --------------------------------- Debug Functions --------------------------------

    [SerializeField] private ScDebugGameFunctions debugGameFunctions;
    [SerializeField] private TMP_InputField pointsInputField;
    [SerializeField] private ScNPCData npcData;
    [SerializeField] private ScWalkSchedule newSchedule;
    [SerializeField] private GameObject btnEngaged;
    [SerializeField] private GameObject btnMarried;

    private ScNPCManager npcManager;

    private void Start()
    {
        // The manager is fetched here, so every button handler depends on Start having run first.
        npcManager = ScGameManager.Instance.GetNPCManager();
        if (pointsInputField != null)
        {
            // This gives AddPointsAmount a number to parse before anything has been typed into the
            // field.
            pointsInputField.text = "50";   //default value
        }
        // Only single NPCs can be engaged or married, so those two buttons are hidden for anyone
        // else.
        if (!npcData.IsSingle())
        {
            btnEngaged.SetActive(false);
            btnMarried.SetActive(false);
        }
    }

    //unlocks the npc and puts the npc on their usual first quarter day schedule
    public void UnlockNPC()
    {
        ScNPCSave npcSave = npcManager.GetNPCSave(npcData);
        // An NPC that is already unlocked is left alone. The log line still prints either way.
        if (!npcSave.IsUnlocked())
        {
            npcManager.UnlockNPC(npcSave);
        }
        Debug.Log("K: NPC: " + npcData.GetName() + " unlocked and on starting schedule.");
    }

    public void UnlockFavorites()
    {
        ScNPCSave npcSave = npcManager.GetNPCSave(npcData);
        ScItemData[] favs = npcSave.npcData.GetFavoriteItems();
        for (int i = 0; i < favs.Length; i++)
        {
            npcSave.FavoriteGiftFound(favs[i]);
        }
        Debug.Log("K: NPC: " + npcData.GetName() + " all favorite gifts unlocked");
    }

    public void UnlockObservations()
    {
        ScNPCSave npcSave = npcManager.GetNPCSave(npcData);
        int obCount = npcSave.npcData.GetObservationCount();
        for (int i = 0; i < obCount; i++)
        {
            // Observations that are already unlocked are skipped, so each index is only reported
            // as found once.
            if (!npcSave.IsObservationUnlocked(i))
            {
                npcSave.ObservationFound(i);
            }
        }
        Debug.Log("K: NPC: " + npcData.GetName() + " all observations unlocked");
    }

    public void AddToCrew()
    {
        // UnlockNPC runs first so the save is unlocked before it can join the crew. If the NPC is
        // not a crew member or is already on the crew, nothing else happens and nothing is logged.
        UnlockNPC();

        ScNPCSave npcSave = npcManager.GetNPCSave(npcData);
        if (npcSave.npcData.IsCrewMember())
        {
            if (!npcSave.OnCrew())
            {
                //catch up outlanders to desired friend level
                ScNPCFriendshipLevel friendLevel = npcManager.GetNPCFriendLevelByEnum(NPCFriendshipLevel.OutlanderAfter);
                // Friendship is raised before AddNPCToCrew runs, so the NPC joins at that level.
                CatchUpFriendIndex(npcSave, friendLevel);

                npcManager.AddNPCToCrew(npcSave, false);

                if (newSchedule != null)
                {
                    npcManager.ChangeWalkSchedule(newSchedule);
                    Debug.Log("K: NPC: " + npcData.GetName() + " added to crew and on new schedule: " + newSchedule.name);
                }
                else
                {
                    Debug.Log("K: NPC: " + npcData.GetName() + " added to crew, no schedule change.");
                }
            }
        }
    }

    public void ResetDailyCount()
    {
        ScNPCSave npcSave = npcManager.GetNPCSave(npcData);
        npcSave.ResetDailyCount(true);
    }

    public void AddPointsAmount()
    {
        ScNPCSave npcSave = npcManager.GetNPCSave(npcData);

        // The field must hold an integer; int.Parse throws on empty or non-numeric text. Negative
        // values pass straight through to AdjustFriendshipPts.
        int pts = int.Parse(pointsInputField.text);

        npcSave.AdjustFriendshipPts(pts);
        
        Debug.Log("K: NPC: " + npcData.GetName() + " friendship Pts Total: " + npcSave.GetFriendshipPts().ToString());
    }

    public void OpenQuickToolPanel()
    {
        debugGameFunctions.OpenNPCQuickTools(npcData, this);
    }

    public void IncreaseCourtshipCount()
    {
        ScNPCSave npcSave = npcManager.GetNPCSave(npcData);

        npcSave.SaveCourtshipRecord();

        Debug.Log("K: NPC: " + npcData.GetName() + " courtship date added to save count.");
    }

    /// <summary>
    /// Unlocks the npc, adds them to the crew, catches friendship up to best friend and gets engaged.
    /// </summary>
    public void DebugGetEngaged()
    {
        ScNPCSave npcSave = npcManager.GetNPCSave(npcData);

        if (npcSave.npcData.IsSingle())
        {
            UnlockNPC();
            // Unlocking and joining the crew both happen before the player-single check. If that
            // check returns early, the NPC stays unlocked and on the crew.
            AddToCrew();
            if (!ScPlayerStats.Instance.IsPlayerSingle())       //Checks current marriage status as they should be able to get engaged to a new partner after separation on zero day
            {
                Debug.Log("K: You are already engaged or married.");
                return;
            }

            //catch up Npc to friendship level best friend
            ScNPCFriendshipLevel friendLevel = npcManager.GetNPCFriendLevelByEnum(NPCFriendshipLevel.BestFriend);
            CatchUpFriendIndex(npcSave, friendLevel);

            // Engagement is recorded in two places: the NPC save and the player stats save.
            npcSave.GetEngaged();
            ScPlayerStats.Instance.GetPlayerStatsSave().SetIsEngaged(npcSave.npcData);
            Debug.Log("K: Debug You are now engaged to: " + npcSave.npcData.GetName());
        }
        else
        {
            Debug.LogWarning("K: Failed. This npc can not get enaged.");
        }
    }

    /// <summary>
    /// Setup when it a future date, engaged or ready to be married for no time
    /// </summary>
    public void DebugGetMarried()
    {
        ScNPCSave npcSave = npcManager.GetNPCSave(npcData);
        ScNPCFriendshipLevel fLevel = npcSave.GetNPCSaveFriendLevel();

        if (npcSave.npcData.IsSingle())
        {
            if (fLevel.GetFriendshipEnum() == NPCFriendshipLevel.Married)
            {
                Debug.Log("K: You are already married.");
                return;
            }
            if (fLevel.GetFriendshipEnum() != NPCFriendshipLevel.Engaged)
            {
                // An NPC that is not yet engaged is sent through the full engagement path first,
                // then married.
                DebugGetEngaged();
            }
            npcSave.GetMarried();
            ScPlayerStats.Instance.GetMarried(npcSave.npcData.saveID);
            Debug.Log("K: Debug You are now married to: " + npcSave.npcData.GetName());
        }
        else
        {
            Debug.LogWarning("K: Failed. This npc can not get married.");
        }
    }

    /// <summary>
    /// AdvanceFriendship tests to see how many points will be received for the new level.
    /// This function will advance the friendship to the desired level by a faster method.
    /// But still uses AdvanceFriendships, so the correct friendship levels play when moving up.
    /// </summary>
    private void CatchUpFriendIndex(ScNPCSave npcSave, ScNPCFriendshipLevel desiredFriendLevel)
    {
        // This advances one level per AdvanceFriendship call until the goal index is reached. For
        // example, from index 2 to goal 5 it takes at most three calls. If the current index is
        // already at or above the goal, nothing happens.
        int currFriendIndex = npcSave.GetNPCSaveFriendLevel().GetFriendshipIndex();
        int goalIndex = desiredFriendLevel.GetFriendshipIndex();

        while (currFriendIndex < goalIndex)
        {
            //test AdvanceFriends
            debugGameFunctions.AdvanceFriendship(npcSave);

            //get new friend level index
            int newFriendIndex = npcSave.GetNPCSaveFriendLevel().GetFriendshipIndex();
            if (currFriendIndex == newFriendIndex)
            {
                // Jumping straight to the goal ends the loop whenever a call makes no progress,
                // which otherwise would repeat forever.
                currFriendIndex = goalIndex;    //set to goal to end. no response to test for bday quest at 0 points
            }
            else
            {
                currFriendIndex = newFriendIndex;
            }
        }
    }
}
