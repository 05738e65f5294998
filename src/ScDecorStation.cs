/*
 * Opens the decor station UI for the station index set in the inspector.
 */
using UnityEngine;

public class ScDecorStation : ScInteractable
{
    [SerializeField] private int decorIndex;
    
    public override void InteractPrimary()
    {
        ScUIManager.Instance.OpenDecorStation(decorIndex);
    }
}
