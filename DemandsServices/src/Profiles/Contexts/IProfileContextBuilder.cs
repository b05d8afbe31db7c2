/*
 * Contract for filling a ProfileContext from a given Profile.
 */
using Demands.Core.Model.Profiles;

namespace Demands.Services.Profiles.Contexts;

public interface IProfileContextBuilder
{
    void Apply(Profile profile, ProfileContext context);
}
