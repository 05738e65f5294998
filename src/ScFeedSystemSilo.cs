/// <summary>
/// Feed silo that, when AddSilo returns true at setup, clears its text, plays the placed animation
/// and raises feed capacity by its build data's feedCapIncrease; on removal it unregisters and
/// lowers capacity by the same amount. It shows the plain full or empty message.
/// </summary>
public class ScFeedSystemSilo : ScFeedSystem
{
    public override void SetUpBuildingType()
    {
        if (buildablesManager.AddSilo(uniqueId, building))
        {
            iconText.text = string.Empty;
            animator.SetTrigger("isPlaced");

            buildablesManager.FeedCapacityIncreased(building.buildData.feedCapIncrease);
        }

        SetUpBuildingStrings();
    }

    protected override void FeedSystemFull(bool capacityBelowOne)
    {
        FullMessage();
    }

    protected override void FeedSystemEmpty(bool capacityBelowOne)
    {
        EmptyMessage();
    }

    public override bool CanTearDown()
    {
        return true;
    }

    public override void RemoveBuildingTypeExtras()
    {
        iconText.text = string.Empty;
        buildablesManager.RemoveSilo(uniqueId);

        buildablesManager.FeedCapacityDecreased(building.buildData.feedCapIncrease);
    }    
}
