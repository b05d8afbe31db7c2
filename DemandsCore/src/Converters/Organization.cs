using Demands.Core.Configurations;
using Demands.Core.Model.Contractors;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Organization.OrgGroups;
using Demands.Services;

namespace Demands.Core.Converters;

/// <summary>
/// Resolves the organization's objects from the identifiers the DTOs carry, through the
/// organization services. An unknown identifier (or an empty or null one) resolves to null, so a
/// converter reading stored data survives an object the organization no longer has. The To*
/// forms are also extension methods of the identifier (<see cref="OrganizationExtensions"/>).
/// </summary>
public static class Organization
{
    private static IEmployeeService Employees => Service<IEmployeeService>.GetInstance();
    private static IAppointmentService Appointments => Service<IAppointmentService>.GetInstance();
    private static IOrgUnitService OrgUnits => Service<IOrgUnitService>.GetInstance();
    private static IOrgGroupService OrgGroups => Service<IOrgGroupService>.GetInstance();
    private static IProcurationService Procurations => Service<IProcurationService>.GetInstance();
    private static ICatalogService<Contractor> Contractors => Service<ICatalogService<Contractor>>.GetInstance();

    /// <summary>
    /// Whether post names and org unit names show the organization: as the settings say, and
    /// shown when they do not say.
    /// </summary>
    public static bool ShouldShowOrganization =>
        Service<OrgStructureConfiguration>.GetInstance().ShowOrganizationInPostNameAndOrgUnitName ?? true;

    public static Employee GetEmployee(Guid id) =>
        id != Guid.Empty && Employees.TryGetEmployee(id, out var employee) ? employee : null;

    public static Appointment GetAppointment(Guid id) =>
        id != Guid.Empty && Appointments.TryGet(id, out var appointment) ? appointment : null;

    public static OrgUnit GetOrgUnit(Guid id) => id != Guid.Empty ? OrgUnits.GetOrNull(id) : null;

    public static Contractor GetContractor(Guid id) => id != Guid.Empty ? Contractors.Get(id) : null;

    public static bool ContractorExists(Guid id) => GetContractor(id) != null;

    public static Employee ToEmployee(Guid id) => GetEmployee(id);

    public static Employee ToEmployee(Guid? id) => id.HasValue ? GetEmployee(id.Value) : null;

    public static Appointment ToAppointment(Guid id) => GetAppointment(id);

    public static Appointment ToAppointment(Guid? id) => id.HasValue ? GetAppointment(id.Value) : null;

    public static OrgUnit ToOrgUnit(Guid id) => GetOrgUnit(id);

    public static OrgUnit ToOrgUnit(Guid? id) => id.HasValue ? GetOrgUnit(id.Value) : null;

    public static OrgGroup ToOrgGroup(Guid id) => id != Guid.Empty ? OrgGroups.Get(id) : null;

    public static OrgGroup ToOrgGroup(Guid? id) => id.HasValue ? ToOrgGroup(id.Value) : null;

    public static Procuration ToProcuration(Guid id) => id != Guid.Empty ? Procurations.Get(id) : null;

    public static Procuration ToProcuration(Guid? id) => id.HasValue ? ToProcuration(id.Value) : null;

    public static Contractor ToContractor(Guid id) => GetContractor(id);
}
