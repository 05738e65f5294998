using Newtonsoft.Json;

/// <summary>
/// One line of dialogue in a text box: the box it shows in, the speaker's expression, an optional item reward and up to four options.
/// </summary>
[System.Serializable]
public class ScTextSet
{
    public string Text { get; set; }
    public BoxType BoxType { get; set; }
    public NPCPortrait Expression { get; set; }
    public ScRewardText ItemReward { get; set; }
    public ScOptionText OptionOne { get; set; }
    public ScOptionText OptionTwo { get; set; }
    public ScOptionText OptionThree { get; set; }
    public ScOptionText OptionFour { get; set; }

    /// <summary>
    /// Newtonsoft builds instances through this constructor, matching JSON names to parameter
    /// names. Any option missing from the JSON arrives as null.
    /// </summary>
    [JsonConstructor]
    public ScTextSet(string text, BoxType boxType, NPCPortrait expression, ScRewardText itemReward,
                        ScOptionText optionOne, ScOptionText optionTwo, ScOptionText optionThree, ScOptionText optionFour)
    {
        Text = text;
        BoxType = boxType;
        Expression = expression;
        ItemReward = itemReward;
        OptionOne = optionOne;
        OptionTwo = optionTwo;
        OptionThree = optionThree;
        OptionFour = optionFour;
    }
}
