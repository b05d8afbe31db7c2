using Demands.Core.Model.Organization;

namespace Demands.Services;

/// <summary>
/// Searches the org structure by name or post. With a viewer (holder), only what his place in the
/// structure lets him pick is found.
/// </summary>
public interface IOrgStructureSearchService
{
    /// <summary>Appointments (active or not) whose holder's name or post matches the term.</summary>
    Task<List<Appointment>> SearchAppointments(string term, Appointment viewer = null);

    /// <summary>Active appointments matching the term that the holder may choose.</summary>
    Task<List<Appointment>> SearchActiveAppointments(string term, Appointment holder);

    Task<List<OrgUnit>> SearchOrgUnits(string term, Appointment viewer = null);

    Task<List<Employee>> SearchEmployees(string term, Appointment viewer = null);
}
