/*
 * Garden bot building that registers itself with the buildables manager and works out which map
 * tiles its active area covers, from the tile's active-area layout index. The covered tiles are
 * registered on the grid only when the manager has no grid entry for this bot, so a bot already on
 * the grid is not added again. Primary use shows an info box and highlights the covered squares
 * until the next text completes, and the subscription is tracked so that disabling can drop it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScGardenBot : ScBuilding
{
    [Header("GARDEN BOTS ONLY")]
    [SerializeField] private ScHoverBoxGuide hoverBoxGuide;

    /// <summary>
    /// Offsets relative to mapCoordinates; filled on demand by SetSquaresCovered.
    /// </summary>
    private Vector3[] squaresCovered;

    private bool subscribeTextComplete;

    public override void DisableBuilding()
    {
        //in case we teardown while the guide is still on, 
        //we want to make sure we unsubscribe from the event
        if (subscribeTextComplete)
        {
            ScUIManager.Instance.TextCompletedListeners -= TurnOffHoverGuide;
            subscribeTextComplete = false;
        }
    }

    public override void SetUpBuildingType()
	{
        if(buildablesManager.AddGardenBot(uniqueId, building))
		{
            animator.SetTrigger("isPlaced");
		}

        if (!buildablesManager.IsGardenBotRegisteredOnGrid(uniqueId))
        {
            SetSquaresCovered();

            //create list and return it for the manager to take over this operation
            List<ScMapTileSave> tileSavesCovered = new List<ScMapTileSave>();
            for(int i = 0; i < squaresCovered.Length; i++)
			{
                ScMapTileSave tileSaveToAdd = mapGenerator.GetMapTileSavesAtPosition(mapCoordinates + squaresCovered[i]);
                // Offsets that return no tile save are skipped.
                if(tileSaveToAdd != null)
				{
                    tileSavesCovered.Add(tileSaveToAdd);
                }
			}

            buildablesManager.RegisterGardenBotOnGrid(tileSavesCovered, uniqueId);
        }
    }

    private void SetSquaresCovered()
	{
        //set where it hovers based on the active area
        int activeLayout = mapTileSave.GetActiveAreaLayoutIndex();
        squaresCovered = building.buildData.GetBuildingActiveAreas(activeLayout);
	}

	public override void InteractPrimary()
    {
		CreateInfoBox(ItemInfoBoxKey.generic);

        DisplayHoverGuide();
    }

    public override void InteractSecondary()
    {        
        StartTearDown();
    }

    public  void DisplayHoverGuide()
	{
        if (squaresCovered == null)
        {
            SetSquaresCovered();
        }        

        // The guide stays on until the UI reports finished text, which calls TurnOffHoverGuide.
        ScUIManager.Instance.TextCompletedListeners += TurnOffHoverGuide;
        subscribeTextComplete = true;

        hoverBoxGuide.TurnOnGuideBoxes(squaresCovered);
    }

    public void TurnOffHoverGuide()
    {
        ScUIManager.Instance.TextCompletedListeners -= TurnOffHoverGuide;
        subscribeTextComplete = false;

        hoverBoxGuide.TurnOffGuideBoxes();
    }

    public override bool CanTearDown()
    {
        return true;
    }

    public override void RemoveBuildingTypeExtras()
    {
        // The bot is taken off the grid before its own record is removed.
        if (buildablesManager.IsGardenBotRegisteredOnGrid(uniqueId))
        {
            buildablesManager.UnregisterGardenBotOnGrid(uniqueId);
        }

        buildablesManager.RemoveGardenBot(uniqueId);
    }
}
