using Demands.Core.Model.Organization;

namespace Demands.Services.OrgStructure;

public partial class OrgGroupService
{
    /// <summary>
    /// The appointments of the well-known group of substitution responsibles; empty when the group
    /// does not exist or has no composition yet.
    /// </summary>
    public IReadOnlySet<Appointment> GetSubstitutionResponsibles()
    {
        var group = Get(WellKnown.OrgGroups.SubstitutionResponsiblesId);
        if (group is null || group.IsDeleted)
            return new HashSet<Appointment>();

        var compositions = OrgStructureToDomainAdapter.GetDemandsView(_organization).CompositionByOrgGroupId;
        return compositions.TryGetValue(group.Id, out var composition)
            ? composition.Appointments.ToHashSet()
            : new HashSet<Appointment>();
    }
}
