using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Services.Exceptions;

namespace Demands.Core.Model;

/// <summary>
/// The signed-in person for the current request: the aggregated profile he entered with and the
/// profile he is operating under for this request.
/// </summary>
public class User
{
    private Profile _operationProfile;

    public User(AggregatedProfile aggregatedProfile)
    {
        AggregatedProfile = aggregatedProfile ?? throw new ArgumentNullException(nameof(aggregatedProfile));
    }

    public AggregatedProfile AggregatedProfile { get; private set; }

    /// <summary>The profile chosen for the current operation; null until one is set.</summary>
    public Profile Profile => _operationProfile;

    public bool HasOperationProfile => _operationProfile != null;

    /// <summary>Id of the operation profile, or of the main profile when none is set.</summary>
    public Guid ProfileId => (_operationProfile ?? AggregatedProfile.MainProfile).Id;

    /// <summary>The person actually signed in (the same for every profile of the user).</summary>
    public Employee RealEmployee => AggregatedProfile.MainProfile.RealEmployee;

    public Guid RealEmployeeId => RealEmployee.Id;

    /// <summary>The appointment of the operation profile, or of the main profile when none is set.</summary>
    public Appointment Appointment => (_operationProfile ?? AggregatedProfile.MainProfile).Appointment;

    /// <summary>The holder of that appointment: the employee the user acts for.</summary>
    public Employee Employee => Appointment?.Employee;

    /// <summary>
    /// Switches to another aggregated profile; an operation profile not belonging to it is dropped.
    /// </summary>
    public void SetAggregatedProfile(AggregatedProfile aggregatedProfile)
    {
        AggregatedProfile = aggregatedProfile ?? throw new ArgumentNullException(nameof(aggregatedProfile));
        if (_operationProfile != null && !aggregatedProfile.Profiles.Contains(_operationProfile))
            _operationProfile = null;
    }

    /// <summary>
    /// Sets the operation profile; the caller has already checked it is one of the employee's own.
    /// </summary>
    public void SetOperationProfile(Profile profile)
    {
        _operationProfile = profile ?? throw new ArgumentNullException(nameof(profile));
    }

    /// <summary>
    /// Sets the operation profile by id; no id means the main profile. An id outside the
    /// aggregated profile is refused.
    /// </summary>
    public void SetOperationProfile(Guid? profileId)
    {
        if (profileId == null || profileId == Guid.Empty)
        {
            _operationProfile = AggregatedProfile.MainProfile;
            return;
        }

        _operationProfile = AggregatedProfile.Profiles.FirstOrDefault(x => x.Id == profileId.Value)
            ?? throw new ForbiddenException($"Профиль {profileId} недоступен пользователю {RealEmployee?.GetFullName()}");
    }

    public override string ToString() => $"{RealEmployee?.GetFullName()} ({(_operationProfile ?? AggregatedProfile.MainProfile)})";
}
