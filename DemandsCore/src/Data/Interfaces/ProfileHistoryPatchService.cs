namespace Demands.Core.Data.Interfaces;

/// <summary>
/// Patches of the stored profile history (the feed). ServicesModule registers it as a singleton;
/// no part of the program calls a member of it, so it has none here.
/// </summary>
public class ProfileHistoryPatchService
{
}
