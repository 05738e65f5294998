/// <summary>
/// Four world object folders; Environ is zero and so the default value.
/// </summary>
public enum WorldObjFolders
{
    Environ,
    Stone,
    Build,
    BuildTall
}
