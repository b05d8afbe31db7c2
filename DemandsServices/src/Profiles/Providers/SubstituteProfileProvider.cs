/*
 * Turns actual substitutions into substitute profiles, one for each appointment GetLinked returns
 * for the substituted appointment, either for an employee who substitutes or for an appointment
 * being substituted.
 */
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Services.Extensions;

namespace Demands.Services.Profiles.Providers;

internal class SubstituteProfileProvider : IProfileProvider
{
    private readonly ISubstitutionService _substitutionService;

    public SubstituteProfileProvider(ISubstitutionService substitutionService)
    {
        _substitutionService = substitutionService;
    }

    public List<Profile> GetMyProfiles(Employee employee)
    {
        return GetMySubstitutions(employee)
            .SelectMany(s => s.Appointment.GetLinked().Select(a => Profile.CreateSubstitute(employee, a)))
            .ToList();
    }

    public List<Profile> GetProfilesWithMe(Appointment appointment)
    {
        // The holder is each substitution's Substitute rather than an employee passed in, because
        // this query starts from the substituted appointment.
        return GetSubstitutionsWithMe(appointment)
            .SelectMany(s => s.Appointment.GetLinked().Select(a => Profile.CreateSubstitute(s.Substitute, a)))
            .ToList();
    }

    private List<Substitution> GetMySubstitutions(Employee employee)
    {
        // Both lookups read every actual substitution and filter it with ==, by substitute here
        // and by appointment in GetSubstitutionsWithMe.
        return _substitutionService.GetActualOnly()
            .Where(x => x.Substitute == employee)
            .ToList();
    }

    private List<Substitution> GetSubstitutionsWithMe(Appointment appointment)
    {
        return _substitutionService.GetActualOnly()
            .Where(x => x.Appointment == appointment)
            .ToList();
    }
}
