namespace Demands.Services.OrgStructure;

/// <summary>
/// State of the org structure load, in the order a load goes through it (waiting for a state waits
/// until it or a later one is reached). The startup gate names the outcomes by what they mean to it:
/// <see cref="CompleteSuccessfully"/> lets requests through, <see cref="RefreshRequired"/> makes it
/// load the organisation again.
/// </summary>
public enum OrgStructureLoadState
{
    Unloaded = 0,
    Loading = 1,

    /// <summary>Loaded with a usable structure (some unit has a chief).</summary>
    Completed = 2,
    CompleteSuccessfully = Completed,

    /// <summary>Loaded, but empty or without any unit head: it has to be loaded again.</summary>
    Failed = 3,
    RefreshRequired = Failed
}
