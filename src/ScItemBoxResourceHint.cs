/// <summary>
/// An item box in the location tooltip hinting at a resource found there: icon and name, no amount.
/// </summary>
public class ScItemBoxResourceHint : ScItemBox
{
    /// <summary>
    /// Sets only the icon and name. The count text is not touched.
    /// </summary>
    public void SetUpItemBoxResourceHint(ScItemData resourceItem)
    {
        SetItem(resourceItem);
        gameObject.SetActive(true);
    }
}
