using TMPro;
using UnityEngine;

/// <summary>
/// Header of the captain windows: the captain level and its title.
/// </summary>
public class ScCaptainLevelHeader : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI captainLvText;
    [SerializeField] private TextMeshProUGUI captainLvTitle;

    /// <summary>
    /// The title follows the level that is passed in, which need not be the player's current level.
    /// </summary>
    public void SetUpCaptainLevelHeader(int captainLevel)
    {
        captainLvText.text = captainLevel.ToString();
        captainLvTitle.text = ScPlayerStats.Instance.GetCaptainTitle(captainLevel);
    }
}
