/// <summary>
/// Six machine types, with None as zero and so the default.
/// </summary>
public enum MachineType
{
    None,
    Planter,
    PlanterOutdoor,
    TreePlanter,
    TreePlanterOutdoor,
    Incubator
}
