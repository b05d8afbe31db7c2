/*
 * Runs document searches, counts and token lookups for tablet clients, converting API tokens to
 * model tokens and back. Search and Count both merge the request's tokens with those of the tab
 * found for the user's aggregated profile. Every query is limited to the holders the base class
 * gathers from all of the user's aggregated profiles.
 */
using Demands.Core.Model.Search;
using Demands.DTO.Search;
using Demands.Services;
using Demands.Services.Extensions;
using Demands.Services.Search;

namespace Demands.Application.Api;

public class DocumentSearchTabletApiService : TabletApiService
{
	private readonly DocumentSearchService _searchService;
	private readonly TokenDefinitionProvider _tokenDefinitions;
	private readonly SectionCache _sectionCache;

	public DocumentSearchTabletApiService(DocumentSearchService searchService,
		TokenDefinitionProvider tokenDefinitions, SectionCache sectionCache)
	{
		_searchService = searchService;
		_tokenDefinitions = tokenDefinitions;
		_sectionCache = sectionCache;
	}

	public async Task<List<DocumentListItemApiDTO>> Search(DocumentSearchOptionsApiDTO options,
		CancellationToken ct)
	{
		var tokens = options.Tokens.Select(x => x.FromApiDTO()).ToList();
		// When no tab is found, results sort on the Number token definition by its Created field,
		// and the direction is always descending.
		var sortTokenDefinition = _tokenDefinitions.Number;
		var sortField = TokenSortField.Created;

		// A found tab adds its own filter tokens to the request's tokens and replaces both sort
		// settings.
		var tab = await _sectionCache.GetTab(User.AggregatedProfile, options.TabId, ct);
		if (tab != null)
		{
			tokens.AddRange(tab.Tokens);
			sortTokenDefinition = tab.SortTokenDefinition;
			sortField = tab.SortField;
		}

		var searchOptions = new SearchOptions(GetHolders(), tokens,
			sortTokenDefinition, SortDirection.Descending,
			sortField, options.Skip, options.Count);
		var result = await _searchService.Search(searchOptions, ct);
		return result.Select(x => x.ToApiDTO()).ToList();
	}

	public async Task<int> Count(DocumentCountOptionsApiDTO options, CancellationToken ct)
	{
		var tokens = options.Tokens.Select(x => x.FromApiDTO()).ToList();
		var tab = await _sectionCache.GetTab(User.AggregatedProfile, options.TabId, ct);
		if (tab != null)
		{
			tokens.AddRange(tab.Tokens);
		}

		// Uses the same token merge as Search but takes no sort, skip or count.
		var result = await _searchService.Count(GetHolders(), tokens, ct);
		return result;
	}

	public async Task<List<TokenApiDTO>> SearchTokens(TokenSearchOptionsApiDTO options, CancellationToken ct)
	{
		var selectedTokens = options.SelectedTokens.Select(x => x.FromApiDTO()).ToArray();
		var searchTerms = await _searchService.SearchTokens(GetHolders(), options.Term,
			_tokenDefinitions.ApiSearchDefinitions(), selectedTokens, ct);
		// Each result holds a group of tokens, and the groups are flattened into one list in
		// result order.
		return searchTerms.SelectMany(x => x.Tokens).Select(x => x.ToApiDTO()).ToList();
	}
}
