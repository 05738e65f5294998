/// <summary>
/// Three tertiary quest kinds in lower camel case, with requestItem first.
/// </summary>
public enum QuestTertiaryType
{
    requestItem,
    killEnemy,
    findMicrobe
}
