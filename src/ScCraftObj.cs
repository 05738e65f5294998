/*
 * A crafting station that shows an alert icon from the craft manager's per-type alert flag and
 * opens the crafting menu for its type when used. Start fetches the manager and sets the icon.
 * Kitchen stations also refresh the icon each time notifications complete. Using a station clears
 * its alert before the menu opens.
 */
using UnityEngine;

public class ScCraftObj : ScInteractable
{
    //CRAFTING STATION TYPE
    [SerializeField] private CraftType craftType = CraftType.Machine;

    //CRAFTING NOTIFICATION OBJ
    [SerializeField] private GameObject craftNotificationObj;

    //INTERNAL REFERENCES
    private ScCraftManager craftManager;
    private bool subscribeNotify;

    private void OnDisable()
    {
        if (subscribeNotify)
        {
            ScNotificationManager.Instance.NotificationsCompleteListeners -= SetIconForCraftingTable;
        }
    }

    private void Start()
    {
        craftManager = ScGameManager.Instance.GetCraftManager();

        //NOTIFICATIONS
        SetIconForCraftingTable();

        // Only kitchen stations subscribe. The flag prevents a second subscription and tells
        // OnDisable there is a handler to remove.
        if (craftType == CraftType.Kitchen && !subscribeNotify)
        {
            ScNotificationManager.Instance.NotificationsCompleteListeners += SetIconForCraftingTable;
            subscribeNotify = true;
        }
    }

    public override void InteractPrimary()
    {
        // The icon's active state stands in for the alert flag, so the flag is cleared only while
        // the icon is showing.
        if (craftNotificationObj.activeSelf)
        {
            craftManager.SetCraftStationAlert(craftType, false);
            SetIconForCraftingTable();
        }

        //BRING UP CRAFTING MENU
        ScUIManager.Instance.OpenCraftMenu(craftType);
    }

    public void SetIconForCraftingTable()
    {
        craftNotificationObj.SetActive(craftManager.IsCraftStationAlert(craftType));
    }
}
