using Demands.Core.Model.Organization;
using Demands.Core.Model.Organization.OrgGroups;

namespace Demands.Core.Model;

/// <summary>
/// The appointments, org units and org groups the granter may delegate implementation to.
/// </summary>
public class ImplementationDelegationRule : Entity
{
    public Appointment Granter { get; set; }
    public List<Appointment> Appointments { get; set; } = [];
    public List<OrgUnit> OrgUnits { get; set; } = [];
    public List<OrgGroup> OrgGroups { get; set; } = [];
}
