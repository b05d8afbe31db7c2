/*
 * Gathers the profiles an employee owns and the profiles that include an appointment by asking
 * every injected profile provider. It then adds successor profiles through a separate successor
 * provider. Results are de-duplicated by profile Id. The constructor's ordering decides which
 * provider's copy of a duplicate profile survives.
 */
using System.Collections.Generic;
using System.Linq;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Services.Profiles.Providers;

namespace Demands.Services.Profiles;

public class ProfileProvider
{
    private readonly IReadOnlyList<IProfileProvider> _providers;
    private readonly SuccessorProfileProvider _successorProfileProvider;

    public ProfileProvider(
        IEnumerable<IProfileProvider> providers,
        SuccessorProfileProvider successorProfileProvider)
    {
        // Sorting on a bool descending puts PersonalProfileProvider instances first, and the
        // stable sort keeps the others in their given order. Because DistinctBy keeps the first
        // occurrence per Id, a personal provider's profile wins over the same Id from another
        // provider.
        _providers = providers
            .OrderByDescending(x => x is PersonalProfileProvider)
            .ToList();
        _successorProfileProvider = successorProfileProvider;
    }

    public List<Profile> GetMyProfiles(Employee employee)
    {
        var profiles = new List<Profile>();

        foreach (var provider in _providers)
        {
            profiles.AddRange(provider.GetMyProfiles(employee));
        }

        // Iterating a ToList snapshot avoids modifying the list while enumerating it. It also
        // means successors are fetched only for directly owned profiles, not for successors of
        // successors.
        foreach (var profile in profiles.ToList())
        {
            profiles.AddRange(_successorProfileProvider.GetMyProfiles(profile));
        }

        return profiles
            .DistinctBy(x => x.Id)
            .ToList();
    }

    public Dictionary<Profile, List<Profile>> GetMyProfilesSuccessorProfilesMap(Employee employee)
    {
        var profiles = new List<Profile>();

        foreach (var provider in _providers)
        {
            profiles.AddRange(provider.GetMyProfiles(employee));
        }

        // DistinctBy runs before ToDictionary, so successors are fetched once per profile Id. The
        // successor lists themselves are not de-duplicated.
        return profiles
            .DistinctBy(x => x.Id)
            .ToDictionary(
                x => x,
                x => _successorProfileProvider.GetMyProfiles(x));
    }

    public List<Profile> GetProfilesWithMe(Appointment appointment)
    {
        var profiles = new List<Profile>();

        foreach (var provider in _providers)
        {
            profiles.AddRange(provider.GetProfilesWithMe(appointment));
        }

        // This uses the same snapshot rule as GetMyProfiles: one level of successors, taken from
        // the profiles found by the providers.
        foreach (var profile in profiles.ToList())
        {
            profiles.AddRange(_successorProfileProvider.GetProfilesWithMe(profile));
        }

        return profiles
            .DistinctBy(x => x.Id)
            .ToList();
    }
}
