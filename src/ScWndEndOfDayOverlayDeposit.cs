using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// Overlay listing each sold item with its count and credits. Boxes are pooled: the list only
/// grows, and unused boxes stay turned off.
/// </summary>
public class ScWndEndOfDayOverlayDeposit : ScWindowBhvrOverlay
{
    [Header("DEPOSIT DETAILS")]
    [SerializeField]
    GameObject depositBoxPrefab; //Prefab for each credit box
    [SerializeField]
    GameObject depositContentObj; //Parent to instantiate the box under
    [SerializeField]
    Image depositContentBackdrop; //Backdrop for all of the boxes
    [SerializeField]
    GameObject noItemsOverlay; //overlay when nothing was sold

    List<ScWndEndOfDayOverlayDepositBox> depositBoxes = new List<ScWndEndOfDayOverlayDepositBox>(); //list of deposit boxes instantiated


    public override void SetUpWindowOverlay()
    {
        base.SetUpWindowOverlay();
    }

    //updates all the deposit boxes using the saved sell bin list at the end of the day
    public void UpdateDepositBoxes(List<ScItemSave> activeSellBin)
    {
        TurnOffAllBoxes();
        if(activeSellBin.Count == 0)
        {
            noItemsOverlay.SetActive(true);
            depositContentBackdrop.enabled = false;
            return;
        }

        noItemsOverlay.SetActive(false);
        depositContentBackdrop.enabled = true;

        // Merges entries that share a saveID into one box. Two entries of the same item with
        // amounts 3 and 2 give one box showing 5.
        Dictionary<string, ScItemAmount> itemSoldDict = new Dictionary<string, ScItemAmount>();
        for (int i = 0; i < activeSellBin.Count; i++)
        {
            string itemSaveID = activeSellBin[i].item.saveID;
            if (itemSoldDict.ContainsKey(itemSaveID))
            {
                itemSoldDict[itemSaveID].AdjustItemAmount(activeSellBin[i].itemAmt);
            }
            else
            {
                ScItemAmount itemAmt = new ScItemAmount(activeSellBin[i].item, activeSellBin[i].itemAmt);
                itemSoldDict.Add(itemSaveID, itemAmt);
            }
        }

        //make sure there are enough boxes and create more if there isn't
        while(depositBoxes.Count < itemSoldDict.Count)
        {
            CreateDepositBox();
        }

        int itemCount = 0;
        //loop through all of the items and add them to the list
        foreach (ScItemAmount itemAmt in itemSoldDict.Values)
        {
            depositBoxes[itemCount].SetUpDepositBoxItem(itemAmt);
            itemCount++;
        }
    }

    //creates a new item box and adds it to the list to use
    public void CreateDepositBox()
    {
        // The prefab must carry a ScWndEndOfDayOverlayDepositBox component, or a null is added to
        // the pool.
        GameObject depositObj = GameObject.Instantiate(depositBoxPrefab, depositContentObj.transform.position, Quaternion.identity, depositContentObj.transform);
        ScWndEndOfDayOverlayDepositBox depositBox = depositObj.GetComponent<ScWndEndOfDayOverlayDepositBox>();
        depositBoxes.Add(depositBox);
    }

    //turns off all the deposit boxes
    public void TurnOffAllBoxes()
    {
        for (int i = 0; i < depositBoxes.Count; i++)
        {
            depositBoxes[i].gameObject.SetActive(false);
        }
    }

    public override void SetFirstSelectionOverlay()
    {
        ScInputManager.Instance.SetSelectable(defaultFirstSelect);

        base.SetFirstSelectionOverlay();
    }

    public override void GoBackOrClose()
    {
        base.GoBackOrClose();
    }
}
