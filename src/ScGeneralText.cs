using Newtonsoft.Json;

/// <summary>
/// A keyed block of dialogue: one or more text sets shown one after another in a text box.
/// </summary>
[System.Serializable]
public class ScGeneralText
{
    public string Key { get; set; }
    public bool EquipItemUp { get; set; }
    public ScTextSet[] TextSet { get; set; }

    /// <summary>
    /// Newtonsoft uses this constructor when loading. The passed array is kept as is, so changes to
    /// its sets also change the loaded text.
    /// </summary>
    [JsonConstructor]
    public ScGeneralText(string key, bool equipItemUp, ScTextSet[] textSet)
    {
        Key = key;
        EquipItemUp = equipItemUp;
        TextSet = textSet;
    }

    // Copy so the text of the sets can be changed (smart names, tags) without changing the loaded text.
    public ScGeneralText(string key, bool equipItemUp, ScTextSet[] textSet, bool newInstance)
    {
        Key = key;
        EquipItemUp = equipItemUp;
        // A null array throws here. Each set is rebuilt, so editing the copy's text never reaches
        // the loaded sets.
        TextSet = new ScTextSet[textSet.Length];
        for (int i = 0; i < textSet.Length; i++)
        {
            TextSet[i] = new ScTextSet(textSet[i].Text, textSet[i].BoxType, textSet[i].Expression, textSet[i].ItemReward,
                textSet[i].OptionOne, textSet[i].OptionTwo, textSet[i].OptionThree, textSet[i].OptionFour);
        }
    }
}
