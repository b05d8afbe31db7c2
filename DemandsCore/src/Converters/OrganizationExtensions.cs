/*
 * Each identifier extension forwards to the static method of the same name on Organization, so
 * results match there: an empty identifier, a null nullable one or one the organization does not
 * know gives null. Getting and converting are the same thing here, since Organization's To forms
 * call its Get forms.
 */
using Demands.Core.Model.Contractors;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Organization.OrgGroups;

namespace Demands.Core.Converters;

/// <summary>
/// The organization's objects from identifiers, as extension methods of the identifier
/// (<c>dto.OwnerAppointmentId.ToAppointment()</c>); see <see cref="Organization"/>.
/// </summary>
public static class OrganizationExtensions
{
    public static Employee GetEmployee(this Guid id) => Organization.GetEmployee(id);

    public static Appointment GetAppointment(this Guid id) => Organization.GetAppointment(id);

    public static Employee ToEmployee(this Guid id) => Organization.ToEmployee(id);

    public static Appointment ToAppointment(this Guid id) => Organization.ToAppointment(id);

    /// <summary>
    /// A null identifier gives null without asking the appointment service.
    /// </summary>
    public static Appointment ToAppointment(this Guid? id) => Organization.ToAppointment(id);

    public static OrgUnit ToOrgUnit(this Guid id) => Organization.ToOrgUnit(id);

    public static OrgUnit ToOrgUnit(this Guid? id) => Organization.ToOrgUnit(id);

    /// <summary>
    /// An empty identifier gives null before the group service is asked.
    /// </summary>
    public static OrgGroup ToOrgGroup(this Guid id) => Organization.ToOrgGroup(id);

    public static OrgGroup ToOrgGroup(this Guid? id) => Organization.ToOrgGroup(id);

    /// <summary>
    /// There is only a non-nullable form for contractors; a nullable id must be unwrapped first.
    /// </summary>
    public static Contractor ToContractor(this Guid id) => Organization.ToContractor(id);
}
