using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;

namespace Demands.Services.Profiles;

public interface IProfileService
{
    /// <summary>Profiles for working with documents created by the employee.</summary>
    List<Profile> GetMyProfiles(Employee employee);

    /// <summary>Profiles for working with documents in which the appointment is named.</summary>
    List<Profile> GetProfilesWithMe(Appointment appointment);

    List<AggregatedProfile> GetAggregatedProfilesWithMe(Appointment appointment);

    List<AggregatedProfile> GetMyAggregatedProfiles(Employee employee);
}
