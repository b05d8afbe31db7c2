/*
 * Builds the profiles an employee can act under, and the profiles that involve a given
 * appointment, by delegating the raw lookups to ProfileProvider. For aggregation it reads the
 * provider's map from each profile to its successor profiles. Each qualifying main profile becomes
 * one AggregatedProfile, holding its matching group plus the successors of that group.
 * GetAggregatedProfilesWithMe reuses GetMyAggregatedProfiles for every employee behind the
 * profiles found for an appointment.
 */
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;

namespace Demands.Services.Profiles;

public class ProfileService : IProfileService
{
    private readonly ProfileProvider _profileProvider;

    public ProfileService(ProfileProvider profileProvider)
    {
        _profileProvider = profileProvider;
    }

    public List<Profile> GetMyProfiles(Employee employee)
    {
        return _profileProvider.GetMyProfiles(employee);
    }

    public List<Profile> GetProfilesWithMe(Appointment appointment)
    {
        return _profileProvider.GetProfilesWithMe(appointment);
    }

    /// <summary>
    /// Finds the profiles that involve the appointment and builds the full aggregates of each
    /// distinct RealEmployee behind them, using default equality. It keeps only aggregates whose
    /// Profiles share at least one Id with the profiles found, so an employee's aggregates that
    /// never touch this appointment are dropped.
    /// </summary>
    public List<AggregatedProfile> GetAggregatedProfilesWithMe(Appointment appointment)
    {
        var profiles = _profileProvider.GetProfilesWithMe(appointment);

        return profiles
            .Select(x => x.RealEmployee)
            .Distinct()
            .SelectMany(GetMyAggregatedProfiles)
            .Where(x => x.Profiles.IntersectBy(profiles.Select(p => p.Id), p => p.Id).Any())
            .ToList();
    }

    public List<AggregatedProfile> GetMyAggregatedProfiles(Employee employee)
    {
        var profilesSuccessorProfilesMap = _profileProvider.GetMyProfilesSuccessorProfilesMap(employee);

        var result = new List<AggregatedProfile>();

        // Each key yields at most one aggregate: assistant and substitute profiles only when
        // enabled, personal profiles only when their appointment is the main one; any other type
        // or case is skipped. Two enabled assistant profiles with the same OrgUnit and post each
        // produce their own aggregate, with the same members.
        foreach (var (profile, successorProfiles) in profilesSuccessorProfilesMap)
        {
            switch (profile.Type)
            {
                case ProfileType.Assistant when profile.IsEnabled:
                    result.Add(CreateForAssistant(profile, profilesSuccessorProfilesMap));
                    break;
                case ProfileType.Substitute when profile.IsEnabled:
                    result.Add(CreateForSubstitute(profile, profilesSuccessorProfilesMap));
                    break;
                case ProfileType.Personal when profile.Appointment.IsMain:
                    result.Add(CreateForPersonal(profile, profilesSuccessorProfilesMap));
                    break;
            }
        }

        return result;
    }

    private static AggregatedProfile CreateForAssistant(
        Profile mainProfile,
        IReadOnlyDictionary<Profile, List<Profile>> profilesSuccessorProfilesMap
    )
    {
        // The group is every assistant key with the main profile's OrgUnit and ShortPostName, and
        // it includes the main profile itself because that profile is a key of the map.
        var successorProfiles = profilesSuccessorProfilesMap.Keys
            .Where(x => x.Type == ProfileType.Assistant)
            .Where(x => x.Appointment.OrgUnit == mainProfile.Appointment.OrgUnit)
            .Where(x => x.Appointment.ShortPostName == mainProfile.Appointment.ShortPostName)
            .ToList();

        // Successors come first, then the group; Union drops equal entries and DistinctBy keeps
        // the first profile per Id. Example: group A1, A2 with successors [S1] and [S1, S2] gives
        // S1, S2, A1, A2.
        successorProfiles = successorProfiles
            .SelectMany(x => profilesSuccessorProfilesMap[x])
            .Union(successorProfiles)
            .DistinctBy(x => x.Id)
            .ToList();

        return new AggregatedProfile(mainProfile, successorProfiles);
    }

    private static AggregatedProfile CreateForSubstitute(
        Profile mainProfile,
        IReadOnlyDictionary<Profile, List<Profile>> profilesSuccessorProfilesMap
    )
    {
        // Same steps as the assistant case, but the group is made of substitute keys.
        var successorProfiles = profilesSuccessorProfilesMap.Keys
            .Where(x => x.Type == ProfileType.Substitute)
            .Where(x => x.Appointment.OrgUnit == mainProfile.Appointment.OrgUnit)
            .Where(x => x.Appointment.ShortPostName == mainProfile.Appointment.ShortPostName)
            .ToList();

        successorProfiles = successorProfiles
            .SelectMany(x => profilesSuccessorProfilesMap[x])
            .Union(successorProfiles)
            .DistinctBy(x => x.Id)
            .ToList();

        return new AggregatedProfile(mainProfile, successorProfiles);
    }

    private static AggregatedProfile CreateForPersonal(
        Profile mainProfile,
        IReadOnlyDictionary<Profile, List<Profile>> profilesSuccessorProfilesMap
    )
    {
        // Unlike the other cases there is no OrgUnit or post filter: every personal key of the
        // map, with its successors, joins the main profile's aggregate.
        var successorProfiles = profilesSuccessorProfilesMap.Keys
            .Where(x => x.Type == ProfileType.Personal)
            .ToList();

        successorProfiles = successorProfiles
            .SelectMany(x => profilesSuccessorProfilesMap[x])
            .Union(successorProfiles)
            .DistinctBy(x => x.Id)
            .ToList();

        return new AggregatedProfile(mainProfile, successorProfiles);
    }
}
