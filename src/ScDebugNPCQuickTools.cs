/*
 * Quick-access panel for one NPC. SetUpNPC stores the NPC and its tools row and shows the neutral
 * portrait. Most buttons forward to that ScDebugNPCTools, while the points and friendship buttons
 * work on the NPC save directly or through ScDebugGameFunctions.AdvanceFriendship.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ScDebugNPCQuickTools : MonoBehaviour
{
    [SerializeField] private ScDebugGameFunctions debugGameFunctions;
    [SerializeField] private TMP_InputField pointsInputField;
    [SerializeField] private Image npcImage;
    [SerializeField] private GameObject btnEngaged;
    [SerializeField] private GameObject btnMarried;
    private ScNPCData npcData;
    private ScDebugNPCTools npcTools;
    private ScNPCManager npcManager;

    private void Start()
    {
        npcManager = ScGameManager.Instance.GetNPCManager();

        if (pointsInputField != null)
        {
            // Default points amount, shown until the user edits it.
            pointsInputField.text = "50";
        }

        // Start reads npcData, so SetUpNPC must run before this component's first Start;
        // OpenNPCQuickTools does this before flipping the panels. Because Start runs once, whether
        // the engaged and married buttons are hidden depends only on that first NPC.
        if (!npcData.IsSingle())
        {
            btnEngaged.SetActive(false);
            btnMarried.SetActive(false);
        }

    }
    public void SetUpNPC(ScNPCData npcToSet, ScDebugNPCTools npcToolsToSet)
    {
        npcData = npcToSet;
        npcTools = npcToolsToSet;
        npcImage.sprite = npcData.GetPortrait(NPCPortrait.Neutral);
    }

    public void UnlockNPC()
    {
        npcTools.UnlockNPC();
    }

    public void UnlockFavorites()
    {
        npcTools.UnlockFavorites();
    }

    public void UnlockObservations()
    {
        npcTools.UnlockObservations();
    }

    public void AddToCrew()
    {
        npcTools.AddToCrew();
    }
    public void ResetDailyCount()
    {
        npcTools.ResetDailyCount();
    }

    public void AddPointsAmount()
    {
        ScNPCSave npcSave = npcManager.GetNPCSave(npcData);

        // The typed amount goes straight to AdjustFriendshipPts, and the log shows the resulting
        // total.
        int amount = int.Parse(pointsInputField.text);
        npcSave.AdjustFriendshipPts(amount);

        Debug.Log("K: NPC: " + npcData.GetName() + " friendship Pts Total: " + npcSave.GetFriendshipPts());
    }

    public void AdvanceFriendshipLevel()
    {
        ScNPCSave npcSave = npcManager.GetNPCSave(npcData);

        debugGameFunctions.AdvanceFriendship(npcSave);
    }

    public void DebugGetEngaged()
    {
        npcTools.DebugGetEngaged();
    }

    public void DebugGetMarried()
    {
        npcTools.DebugGetMarried();
    }
}
