/*
 * Builds the filter panel for one tab of a section visible to the current user. It loads the
 * user's sections from SectionCache by aggregated profile, picks the section and tab by id, and
 * combines SectionViewService's suggested tokens with the section's suggested queries and the
 * user's other cached queries.
 */
using Demands.Application.Requests;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Queries.Sections;
using Demands.Application.View.DTO.Search;
using Demands.Services;
using Demands.Services.Search;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using App = Demands.Application.View;

namespace Demands.Application.View.QueryHandlers.Sections;

public class GetSectionTabFilterQueryViewHandler : QueryHandler<GetSectionTabFilterQueryViewDTO>
{
    private IUserService _userService;
    private SectionCache _sectionCache;
    private SearchQueryCache _searchQueryCache;
    private App.SectionViewService _sectionService;

    public GetSectionTabFilterQueryViewHandler(IUserService userService, SectionCache sectionCache, SearchQueryCache searchQueryCache, App.SectionViewService sectionService)
    {
        _userService = userService;
        _sectionCache = sectionCache;
        _searchQueryCache = searchQueryCache;
        _sectionService = sectionService;
    }

    public override async Task<object> ExecuteAsync(GetSectionTabFilterQueryViewDTO request, CancellationToken ct)
    {
        var sections = await _sectionCache.Get(_userService.User.AggregatedProfile, ct);
        // Single throws when the id is absent from the user's sections or appears more than once,
        // so an unknown id fails instead of yielding an empty panel.
        var section = sections.Single(x => x.Id == request.SectionId);
        var tab = section.Tabs.Single(x => x.Id == request.TabId);

        // ExceptBy matches on Id, so a query appears in only one list: cached ids 1, 2, 3 with
        // suggested id 2 give rest 1, 3.
        var result = new TabFilterViewDTO
        {
            TabId = tab.Id,
            SuggestedTokens = await _sectionService.GetSuggestedTokens(section.SuggestedTokenDefinitions, tab.Tokens, ct),
            SuggestedSearchQueries = section.SuggestedSearchQueries.Select(x => x.ToViewDTO()).ToList(),
            RestSearchQueries = _searchQueryCache.Get(_userService.User.AggregatedProfile.MainProfile.RealEmployee).ExceptBy(section.SuggestedSearchQueries, x => x.Id).Select(x => x.ToViewDTO()).ToList()
        };

        return result;
    }
}
