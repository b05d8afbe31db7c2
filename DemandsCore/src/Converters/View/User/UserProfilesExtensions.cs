using Demands.Core.Model.Profiles;
using Demands.Services.Profiles;

namespace Demands.Core.Converters.View.User
{
    internal static class UserProfilesExtensions
    {
        /// <summary>The user's profiles grouped as he picks them (<see cref="Profiles.AggregatedFor(Demands.Core.Model.User)"/>).</summary>
        public static List<AggregatedProfile> AggregatedFor(this Demands.Core.Model.User self) => Profiles.AggregatedFor(self);
    }
}
