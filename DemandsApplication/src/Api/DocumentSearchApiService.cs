/*
 * Answers document search requests: it lists matching documents, counts them, suggests search
 * tokens for a term and lists the token types exposed to the API. Tablet clients are forwarded to
 * DocumentSearchTabletApiService for every call except GetTokenTypes. For lists and counts, the
 * client's tokens are extended with those of the selected tab from SectionCache, looked up for the
 * user's aggregated profile. Every search is limited to the holders returned by UserService.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Core;
using Demands.Core.Model.Search;
using Demands.DTO.Search;
using Demands.Core.Model;
using Demands.Services;
using Demands.Services.Extensions;
using Demands.Services.Search;

namespace Demands.Application.Api;

public class DocumentSearchApiService : BaseService, IDocumentSearchApiService
{
    private readonly DocumentSearchService _searchService;
    private readonly TokenDefinitionProvider _tokenDefinitions;
    private readonly SectionCache _sectionCache;
    private readonly DocumentSearchTabletApiService _searchTabletService;

    public async Task<List<DocumentListItemApiDTO>> Search(DocumentSearchOptionsApiDTO options, CancellationToken ct)
    {
        if (UserService.ClientApplication == WellKnownApplication.Tablet)
        {
            return await _searchTabletService.Search(options, ct);
        }

        var tokens = options.Tokens.Select(x => x.FromApiDTO()).ToList();

        // Without a tab, results are sorted by the Number token definition with DateCreate as the
        // sort field; a found tab replaces both.
        var sortTokenDefinition = _tokenDefinitions.Number;
        var sortField = TokenSortField.DateCreate;

        var tab = await _sectionCache.GetTab(User.AggregatedProfile, options.TabId, ct);
        if (tab is not null)
        {
            // The tab's tokens are appended after the client's tokens, and both sets are passed to
            // the search together.
            tokens.AddRange(tab.Tokens);
            sortTokenDefinition = tab.SortTokenDefinition;
            sortField = tab.SortField;
        }

        // The direction is always descending, and Skip and Count page the results.
        var searchOptions = new SearchOptions(
            UserService.GetHolders(),
            tokens,
            sortTokenDefinition,
            SortDirection.Descending,
            sortField,
            options.Skip,
            options.Count);

        var results = await _searchService.Search(searchOptions, ct);
        var mapped = results.Select(x => x.ToApiDTO()).ToList();
        return mapped;
    }

    public async Task<int> Count(DocumentCountOptionsApiDTO options, CancellationToken ct)
    {
        if (UserService.ClientApplication == WellKnownApplication.Tablet)
        {
            return await _searchTabletService.Count(options, ct);
        }

        var tokens = options.Tokens.Select(x => x.FromApiDTO()).ToList();
        // Counting uses the same tab tokens as Search but needs no sort settings.
        var tab = await _sectionCache.GetTab(User.AggregatedProfile, options.TabId, ct);
        if (tab is not null)
        {
            tokens.AddRange(tab.Tokens);
        }

        var count = await _searchService.Count(UserService.GetHolders(), tokens, ct);
        return count;
    }

    public async Task<List<TokenApiDTO>> SearchTokens(TokenSearchOptionsApiDTO options, CancellationToken ct)
    {
        if (UserService.ClientApplication == WellKnownApplication.Tablet)
        {
            return await _searchTabletService.SearchTokens(options, ct);
        }

        // Selected tokens, the term and the API search definitions go to the service, and the
        // grouped results are flattened into one token list.
        var selectedTokens = options.SelectedTokens.Select(x => x.FromApiDTO()).ToArray();

        var result = await _searchService.SearchTokens(
            UserService.GetHolders(),
            options.Term,
            _tokenDefinitions.ApiSearchDefinitions(),
            selectedTokens,
            ct);

        var mapped = result.SelectMany(x => x.Tokens).Select(x => x.ToApiDTO()).ToList();
        return mapped;
    }

    public List<TokenDefinitionApiDTO> GetTokenTypes()
    {
        // This call needs no tablet branch or user data; it returns the same API search
        // definitions that SearchTokens uses.
        return _tokenDefinitions.ApiSearchDefinitions().Select(x => x.ToApiDTO()).ToList();
    }

    public DocumentSearchApiService(DocumentSearchService searchService, 
        TokenDefinitionProvider tokenDefinitions, 
        SectionCache sectionCache, 
        DocumentSearchTabletApiService searchTabletService)
    {
        _searchService = searchService;
        _tokenDefinitions = tokenDefinitions;
        _sectionCache = sectionCache;
        _searchTabletService = searchTabletService;
    }
}
