/*
 * Builds a profile context by passing one new, empty ProfileContext through every registered
 * builder in turn. OrderBy on a bool puts false before true, so
 * DocumentTypeViewerProfileContextBuilder runs after the others and sees the scope they filled.
 * OrderBy is stable, so the remaining builders keep their injected order.
 */
namespace Demands.Services.Profiles.Contexts;

using System.Collections.Generic;
using System.Linq;
using Builders;
using Demands.Core.Model.Profiles;

class ProfileContextService : IProfileContextService
{
    private readonly IList<IProfileContextBuilder> _builders;

    public ProfileContextService(IEnumerable<IProfileContextBuilder> profileContextBuilders)
    {
        _builders = profileContextBuilders
            .OrderBy(x => x is DocumentTypeViewerProfileContextBuilder)
            .ToList();
    }

    /// <summary>
    /// Each call starts from a fresh context, so no state carries over between calls.
    /// </summary>
    public ProfileContext GetProfileContext(Profile profile)
    {
        var context = new ProfileContext();
        foreach (var builder in _builders)
            builder.Apply(profile, context);

        return context;
    }

    IProfileContext IProfileContextService.GetProfileContext(Profile profile)
    {
        return GetProfileContext(profile);
    }
}
