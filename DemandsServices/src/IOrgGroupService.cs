using Demands.Core.Model.Organization.OrgGroups;

namespace Demands.Services;

public interface IOrgGroupService
{
    Task Create(OrgGroup orgGroup);

    Task Delete(OrgGroup orgGroup);

    Task Edit(OrgGroup orgGroup);

    OrgGroup Get(Guid id);

    IEnumerable<OrgGroup> GetAll();

    bool Exists(Guid orgGroupId);

    /// <summary>The appointments, org units and employees the group is made of.</summary>
    OrgGroupComposition GetComposition(OrgGroup orgGroup);

    OrgGroupComposition GetComposition(Guid orgGroupId);

    Task<List<OrgGroup>> Search(string term, int skip, int count);

    /// <summary>The appointments of the group responsible for substitutions (they may edit anyone's).</summary>
    IReadOnlySet<Demands.Core.Model.Organization.Appointment> GetSubstitutionResponsibles();
}
