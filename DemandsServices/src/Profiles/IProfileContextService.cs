using Demands.Core.Model.Profiles;

namespace Demands.Services.Profiles;

/// <summary>Builds what a profile may see and do.</summary>
public interface IProfileContextService
{
    IProfileContext GetProfileContext(Profile profile);
}
