using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;

namespace Demands.Services.Profiles;

/// <summary>Static access to the profiles of employees, for code the container does not build.</summary>
public static class Profiles
{
    private static IProfileService ProfileService => Service<IProfileService>.GetInstance();

    /// <summary>The profiles the employee may sign in with.</summary>
    public static List<Profile> For(Employee employee) => ProfileService.GetMyProfiles(employee);

    /// <summary>The profiles of the signed-in person.</summary>
    public static List<Profile> For(User user) => For(user.RealEmployee);

    /// <summary>The profiles of the employee grouped as the user picks them.</summary>
    public static List<AggregatedProfile> AggregatedFor(Employee employee) => ProfileService.GetMyAggregatedProfiles(employee);

    public static List<AggregatedProfile> AggregatedFor(User user) => AggregatedFor(user.RealEmployee);

    /// <summary>The personal profile of the employee holding the appointment.</summary>
    public static Profile CreatePersonalProfile(Appointment appointment) =>
        Profile.CreatePersonal(appointment.Employee, appointment);
}
