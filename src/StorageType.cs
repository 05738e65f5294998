/// <summary>
/// Six storage kinds; Bin is zero and so the default value.
/// </summary>
public enum StorageType
{
    Bin,
    Bookcase,
    Locker,
    Refrigerator,
    Dresser,
    WorkbenchBin
}
