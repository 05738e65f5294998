/// <summary>
/// Feed bin that loads its message boxes at setup, shows the no-capacity message instead of the
/// full or empty one when the feed maximum is below 1, and can never be torn down.
/// </summary>
public class ScFeedSystemBin : ScFeedSystem
{
    public override void SetUpBuildingType()
    {
        SetUpBuildingStrings();
    }

    protected override void FeedSystemFull(bool capacityBelowOne)
    {
        if (capacityBelowOne)
		{
            NoCapacityMessage();
        }
        else
		{
            FullMessage();
        }        
    }

    protected override void FeedSystemEmpty(bool capacityBelowOne)
    {
        if (capacityBelowOne)
        {
            NoCapacityMessage();
        }
        else
        {
            EmptyMessage();
        }
    }

    public override bool CanTearDown()
    {
        return false;
    }
}
