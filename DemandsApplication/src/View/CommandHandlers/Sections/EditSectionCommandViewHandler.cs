/*
 * Saves which search queries and token definitions a user's section suggests. The requested ids
 * and names are first filtered against what the user may actually suggest. The resulting lists are
 * set on the section taken from the section cache and written through ChangeStorage. The cached
 * section data is then updated with the same ids and names.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Demands.Application.Requests;
using Demands.Application.View.DTO.Command.Sections;
using Demands.Common;
using Demands.Core.Data.API;
using Demands.Core.Data.Extensions;
using Demands.Core.Model.Search;
using Demands.Services;
using Demands.Services.Search;

namespace Demands.Application.View.CommandHandlers.Sections;

public class EditSectionCommandViewHandler : CommandHandler<EditSectionCommandViewDTO> {

    private readonly SearchQueryCache _searchQueryCache;

    private readonly TokenDefinitionProvider _tokenDefinitionProvider;

    private readonly IUserService _userService;

    private readonly SectionCache _sectionCache;

    public EditSectionCommandViewHandler(
        SearchQueryCache searchQueryCache,
        TokenDefinitionProvider tokenDefinitionProvider,
        IUserService userService,
        SectionCache sectionCache
    ) {
        _searchQueryCache = searchQueryCache;
        _tokenDefinitionProvider = tokenDefinitionProvider;
        _userService = userService;
        _sectionCache = sectionCache;
    }

    public override async Task<object> ExecuteAsync(EditSectionCommandViewDTO request, CancellationToken ct) {
        // Only ids of queries present in the user's cache survive the filter, and unknown ids are
        // dropped silently: requesting ids 1, 2 and 9 when the user has queries 1 and 2 keeps 1
        // and 2.
        var suggestedSearchQueriesIds = request.SuggestedSearchQueries.Select(x => x.Id).ToList();
        var suggestedSearchQueries = _searchQueryCache.Get(_userService.User.AggregatedProfile.MainProfile.RealEmployee)
            .Where(x => suggestedSearchQueriesIds.Contains(x.Id)).ToList();
        // Intersect keeps only the definitions found among the suggestable ones and removes
        // duplicates.
        var suggestedTokenDefinitions = request.SuggestedTokenDefinitions
            .Select(x => _tokenDefinitionProvider.Get(x.Name))
            .Intersect(_tokenDefinitionProvider.AllSuggestDefinitions()).ToList();
        var sections = await _sectionCache.Get(_userService.User.AggregatedProfile, ct);
        // Single throws when the section id matches no section of the user's aggregated profile.
        var section = sections.Single(x => x.Id == request.SectionId);
        section.SuggestedSearchQueries = suggestedSearchQueries;
        section.SuggestedTokenDefinitions = suggestedTokenDefinitions;

        ChangeStorage.Update(section.ToDataDTO());
        // The cached sections hold names and ids rather than objects, so both lists are mapped
        // before they are assigned.
        await _sectionCache.Update(
            _userService.User.AggregatedProfile,
            (sections) => {
                var movedSection = sections.Single(x => x.Id == request.SectionId);
                movedSection.SuggestedTokenDefinitions = suggestedTokenDefinitions.Select(x => x.Name).ToList();
                movedSection.SuggestedSearchQueriesIds = suggestedSearchQueries.Select(x => x.Id).ToList();
            }
        );

        return null;
    }

}
