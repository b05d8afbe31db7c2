using OrgStructure;
using OrgStructure.Model;

namespace Demands.Services.OrgStructure;

/// <summary>
/// The organisation the services work with. <see cref="Initialize"/> pins the organisation loaded
/// at that moment for the current flow (a request, a startup task, a job), so one piece of work
/// sees one state even when a refresh replaces the organisation meanwhile; without it the current
/// organisation is used.
/// </summary>
public static class OrgStructureOrganization
{
    private static readonly AsyncLocal<Organization> Pinned = new();

    /// <summary>
    /// Pins the organisation loaded now for the current flow and what it calls. Before the first
    /// load nothing is pinned (a request may still be answered, e.g. by the startup page); the
    /// services then fail on their own when they need the organisation.
    /// </summary>
    public static void Initialize()
    {
        try
        {
            Pinned.Value = OrgStructureApi.GetOrganization();
        }
        catch (InvalidOperationException)
        {
            Pinned.Value = null;
        }
    }

    /// <summary>The pinned organisation, else the one loaded now; throws before the first load.</summary>
    public static Organization Get() => Pinned.Value ?? OrgStructureApi.GetOrganization();
}
