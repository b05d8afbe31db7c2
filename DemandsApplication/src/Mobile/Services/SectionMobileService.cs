/*
 * Serves mobile search over document sections. It looks up tabs in the per-profile section cache
 * and merges each tab's fixed tokens with tokens sent by the client. The result goes to the
 * document search service and comes back as mobile DTOs. Two fields receive a
 * DocumentSearchService: document and token search use searchService, while suggested tokens use
 * documentSearchService.
 */
using Demands.Core.Model.Search;
using Demands.Mobile.DTO.Documents;
using Demands.Mobile.DTO.Search;
using Demands.Services;
using Demands.Services.Extensions;
using Demands.Services.Search;

namespace Demands.Application.Mobile.Services;

public class SectionMobileService : BaseService
{
    private SectionCache sectionCache;
    private IUserService userService;
    private DocumentSearchService searchService;
    private TokenDefinitionProvider tokenDefinitionProvider;
    private readonly DocumentSearchService documentSearchService;

    public SectionMobileService(
        SectionCache sectionCache,
        IUserService userService,
        DocumentSearchService searchService,
        TokenDefinitionProvider tokenDefinitionProvider,
        DocumentSearchService documentSearchService
    )
    {
        this.sectionCache = sectionCache;
        this.userService = userService;
        this.searchService = searchService;
        this.tokenDefinitionProvider = tokenDefinitionProvider;
        this.documentSearchService = documentSearchService;
    }

    public async Task<List<DocumentListItemMobileDTO>> SearchDocuments(
        ListSearchOptionsMobileDTO request,
        CancellationToken ct = default
    )
    {
        var sections = await sectionCache.Get(userService.User.AggregatedProfile, ct);
        // The tab is searched across all sections. Single throws if the id is missing or appears
        // more than once.
        var tab = sections.SelectMany(x => x.Tabs).Single(x => x.Id == request.TabId);

        // Null client tokens are dropped before conversion. The tab's own tokens are always added,
        // so the client cannot remove the tab's filters, and Union drops duplicates.
        var tokens = request.Tokens.Where(x => x != null).Select(x => x.FromMobileDTO())
            .Union(tab.Tokens)
            .ToArray();

        // Sorting comes only from the tab, while paging comes from the request.
        var options = new SearchOptions(
            userService.GetHolders(),
            tokens,
            tab.SortTokenDefinition,
            tab.SortDirection,
            tab.SortField,
            request.Skip,
            request.Count
        );
        var resultSet = await searchService.Search(options, ct);
        return resultSet.Select(x => x.ToMobileDTO()).ToList();
    }

    public async Task<List<TokenGroupMobileDTO>> SearchTokens(
        TokenSearchOptionsMobileDTO request,
        CancellationToken ct = default
    )
    {
        var selectedTokens = request.SelectedTokens.Select(x => x.FromMobileDTO()).ToArray();

        var tokenGroups = await searchService.SearchTokens(
            userService.GetHolders(),
            request.Term,
            tokenDefinitionProvider.ViewSearchDefinitions(),
            selectedTokens,
            ct
        );

        // Each group's definition and tokens are mapped to mobile DTOs, and the group order from
        // the search service is kept.
        return tokenGroups.Select(x => new TokenGroupMobileDTO
        {
            Definition = x.Definition.ToMobileDTO(),
            Tokens = x.Tokens.Select(t => t.ToMobileDTO()).ToList(),
        }).ToList();
    }

    /// <summary> Получить предложенные токены для вкладки </summary>
    public async Task<List<TokenGroupMobileDTO>> GetTabSuggestedTokens(
        GetTabSuggestedTokensMobileDTO request,
        CancellationToken ct = default
    )
    {
        var sections = await sectionCache.Get(userService.User.AggregatedProfile, ct);
        // Unlike SearchDocuments, the tab is looked up only inside this section, and both lookups
        // throw on a missing or duplicate id.
        var section = sections.Single(x => x.Id == request.SectionId);

        var tab = section.Tabs.Single(x => x.Id == request.TabId);
        // Here the null check runs after conversion, so client tokens that convert to null are
        // dropped.
        var allTokens = tab
            .Tokens
            .Union<IToken>(request.Tokens.Select(x => x.FromMobileDTO()).Where(x => x != null));

        return await GetSuggestedTokens(section.SuggestedTokenDefinitions, allTokens, ct);
    }

    /// <summary> Получить список токенов для фильтрации и установки статуса </summary>
    private async Task<List<TokenGroupMobileDTO>> GetSuggestedTokens(
        IEnumerable<TokenDefinition> suggestedDefinitions,
        IEnumerable<IToken> filterTokens,
        CancellationToken ct
    )
    {
        // The candidate definitions come from the section, and the current filter tokens narrow
        // the suggestions.
        var newTokens = await documentSearchService.GetSuggestedTokens(filterTokens, suggestedDefinitions, 50, ct);
        return newTokens.Select(x => new TokenGroupMobileDTO()
        {
            Definition = x.Definition.ToMobileDTO(),
            Tokens = x.Tokens.Select(t => t.ToMobileDTO()).ToList(),
        }).ToList();
    }
}
