using Demands.Core.Model.Profiles;
using Demands.Services.Profiles;

namespace Demands.Application.Mobile.CommandHandlers.Documents;

internal static class ProfileContextExtensions
{
    /// <summary>What the profile may see and do (<see cref="ProfileContexts.For(Profile)"/>).</summary>
    public static IProfileContext For(this Profile self) => ProfileContexts.For(self);
}
