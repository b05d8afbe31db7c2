/*
 * Creates personal profiles: one for each appointment of the employee, or, for a single
 * appointment, one profile held by that appointment's own employee.
 */
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;

namespace Demands.Services.Profiles.Providers;

internal class PersonalProfileProvider : IProfileProvider
{
    public List<Profile> GetMyProfiles(Employee employee)
    {
        return employee.Appointments
            .Select(x => Profile.CreatePersonal(employee, x))
            .ToList();
    }

    public List<Profile> GetProfilesWithMe(Appointment appointment)
    {
        return [ Profile.CreatePersonal(appointment.Employee, appointment) ];
    }
}
