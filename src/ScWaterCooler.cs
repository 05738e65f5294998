/*
 * Reports the watering pack as its tool and water refill as its action, and shows an info text
 * when interacted with.
 */
using UnityEngine;

public class ScWaterCooler : ScInteractable
{
    [SerializeField] private string infoKey = null;

    public override Tools GetToolNeeded()
    {
        return Tools.WateringPack;
    }
    
    public override PlayerActions OverwriteToolAction()
    {
        return PlayerActions.UseWaterRefill;
    }

    public override void InteractPrimary()
    {
        ScUIManager.Instance.CreateTextBox(infoKey);
    }
}
