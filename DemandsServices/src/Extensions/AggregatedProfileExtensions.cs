using Demands.Core;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Services.Profiles;

namespace Demands.Services.Extensions;

public static class AggregatedProfileExtensions
{
    /// <summary>
    /// Ids under which documents and personal values (tags, read marks, deadlines) are kept for the
    /// aggregated profile: each of its profiles, their appointments and the real employee.
    /// </summary>
    public static HashSet<Guid> GetHolders(this AggregatedProfile self)
    {
        var holders = new HashSet<Guid>();
        if (self == null)
            return holders;
        if (self.MainProfile.RealEmployee != null)
            holders.Add(self.MainProfile.RealEmployee.Id);
        foreach (var profile in self.Profiles)
        {
            holders.Add(profile.Id);
            if (profile.Appointment != null)
                holders.Add(profile.Appointment.Id);
        }
        return holders;
    }

    /// <summary>The ids of one profile: the profile, its appointment and its real employee.</summary>
    public static HashSet<Guid> GetHolders(this Profile self)
    {
        var holders = new HashSet<Guid>();
        if (self == null)
            return holders;
        holders.Add(self.Id);
        if (self.Appointment != null)
            holders.Add(self.Appointment.Id);
        if (self.RealEmployee != null)
            holders.Add(self.RealEmployee.Id);
        return holders;
    }

    /// <summary>The aggregated profiles that work with documents where the appointment is named.</summary>
    public static List<AggregatedProfile> AggregatedWith(this Appointment self) =>
        self == null
            ? new List<AggregatedProfile>()
            : Service<IProfileService>.GetInstance().GetAggregatedProfilesWithMe(self);
}
