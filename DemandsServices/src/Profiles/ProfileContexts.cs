using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Profiles;

namespace Demands.Services.Profiles;

/// <summary>Static access to what a profile may see and do.</summary>
public static class ProfileContexts
{
    private static IProfileContextService ProfileContextService => Service<IProfileContextService>.GetInstance();

    public static IProfileContext For(Profile profile) => ProfileContextService.GetProfileContext(profile);

    /// <summary>The context of the user's operation profile, or of his main profile when none is chosen.</summary>
    public static IProfileContext For(User user) => For(user.Profile ?? user.AggregatedProfile.MainProfile);
}
