/*
 * Returns suggested tokens for a section tab, taking into account tokens the user has already
 * entered. The section comes from the user's cached sections. SectionViewService receives the
 * tab's own tokens together with the request's tokens.
 */
using Demands.Application.Requests;
using Demands.Application.View.DTO.Queries.Sections;
using Demands.Application.View.DTO.Search;
using Demands.Core.Model.Search;
using Demands.Services;
using Demands.Services.Search;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using App = Demands.Application.View;

namespace Demands.Application.View.QueryHandlers.Sections;

public class GetSectionTabSuggestedTokensQueryViewHandler : QueryHandler<GetSectionTabSuggestedTokensQueryViewDTO>
{
    private IUserService _userService;
    private SectionCache _sectionCache;
    private App.SectionViewService _sectionService;

    public GetSectionTabSuggestedTokensQueryViewHandler(IUserService userService, SectionCache sectionCache, App.SectionViewService sectionService)
    {
        _userService = userService;
        _sectionCache = sectionCache;
        _sectionService = sectionService;
    }

    public override async Task<object> ExecuteAsync(GetSectionTabSuggestedTokensQueryViewDTO request, CancellationToken ct)
    {
        // Single throws if the section id is unknown to this user's profile.
        var section = (await _sectionCache.Get(_userService.User.AggregatedProfile, ct)).Single(x => x.Id == request.SectionId);

        // Nulls are removed before Union. Union drops duplicates, so a request token equal to a
        // tab token is passed only once, after the tab's tokens.
        return await _sectionService.GetSuggestedTokens(section.SuggestedTokenDefinitions, section.Tabs.Single(x => x.Id == request.TabId).Tokens.Union<IToken>(request.Tokens.Where(x => x != null)), ct);
    }
}
