/*
 * Answers tablet list and lookup requests by resolving an optional tab id to a Tab from the
 * section service and using that tab's tokens as search filters. Search and Count pass those
 * tokens, together with the holders, to the document search service, and Search also takes the
 * tab's sort settings and the paging. GetListItem and GetFromTab load one document's details and
 * test them against the tab's tokens with the search engine. They return list data only when the
 * document matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Search;
using Demands.Services;
using Demands.Services.Extensions;
using Demands.Services.Search;
using Demands.Tablet.DTO;
using Demands.Tablet.DTO.Document;
using Demands.Tablet.DTO.Search;

namespace Demands.Application.Tablet
{
    public class DocumentSearchTabletService : TabletService
    {
        private readonly DocumentSearchService _searchService;
        private readonly TokenDefinitionProvider _tokenDefinitions;
        private readonly SectionTabletService _sectionService;
        private readonly ISearchEngine _searchEngine;
        private readonly IDocumentService _documentService;

        public async Task<List<DocumentListItemTabletDTO>> Search(DocumentSearchOptionsTabletDTO options, CancellationToken ct)
        {
            // These are the defaults when no tab matches: no filter tokens, and an ascending sort
            // on the Number token definition and field.
            List<Token> tokens = new List<Token>();
            TokenDefinition sortTokenDefinition = _tokenDefinitions.Number;
            SortDirection sortDirection = SortDirection.Asc;
            TokenSortField sortTokenField = TokenSortField.Number;

            Tab tab = GetTab(options.TabId);
            if (tab != null)
            {
                tokens.AddRange(tab.Tokens);
                sortTokenDefinition = tab.SortTokenDefinition;
                sortDirection = tab.SortDirection;
                // A tab whose SortField is None keeps the Number field, while still supplying its
                // own sort token definition and direction.
                sortTokenField = tab.SortField == TokenSortField.None ? sortTokenField : tab.SortField;
            }

            // Skip and Count from the request go through unchanged for paging.
            var searchOptions = new SearchOptions(GetHolders(), tokens, sortTokenDefinition, sortDirection, sortTokenField, options.Skip, options.Count);
            var documentListItems = await _searchService.Search(searchOptions, ct);
            return documentListItems.Select(x => x.ToTabletDTO()).ToList();
        }

        public async Task<int> Count(DocumentCountOptionsTabletDTO options, CancellationToken ct)
        {
            List<Token> tokens = new List<Token>();
            Tab tab = GetTab(options.TabId);
            if (tab != null)
            {
                tokens.AddRange(tab.Tokens);
            }

            var count = await _searchService.Count(GetHolders(), tokens, ct);
            return count;
        }

        public async Task<DocumentListItemTabletDTO> GetListItem(GetDocumentFromTabletDTO dto)
        {
            var details = await _documentService.GetDetails(dto.DocumentId);
            var holders = UserService.GetHolders();
            Tab tab = GetTab(dto.TabId);

            // The tab id must match a tab here, because tab is used without the null fallback that
            // Search and Count apply.
            var result = _searchEngine.Check(details, tab.Tokens, holders);
            // A document that fails the tab's tokens yields null instead of a list item.
            return result ? _searchEngine.ConvertDocumentToListItem(details, tab.SortTokenDefinition, holders).ToTabletDTO() : null;
        }

        public async Task<DocumentInTabTabletDTO> GetFromTab(GetDocumentFromTabletDTO dto)
        {
            var details = await _documentService.GetDetails(dto.DocumentId);
            // Unlike GetListItem, the user profile is set from the document before the holders are
            // read.
            GetProfileAndSetUserProfile(details.Document);
            var holders = UserService.GetHolders();
            Tab tab = GetTab(dto.TabId);

            bool result = _searchEngine.Check(details, tab.Tokens, holders);
            // The document is always returned, and SortOrder is null when it does not match the
            // tab's tokens.
            return new DocumentInTabTabletDTO
            {
                Document = details.Document.ToTabletDTO(),
                SortOrder = !result ? null : _searchEngine.ConvertDocumentToListItem(details, tab.SortTokenDefinition, holders).SortOrder
            };
        }

        private Tab GetTab(Guid? tabId)
        {
            // This returns null when no tab has the id and throws if more than one does.
            return _sectionService.Get().SingleOrDefault(x => x.Id == tabId);
        }

        public DocumentSearchTabletService(DocumentSearchService searchService, TokenDefinitionProvider tokenDefinitions,
            SectionTabletService sectionService, ISearchEngine searchEngine, IDocumentService documentService)
        {
            _searchService = searchService;
            _tokenDefinitions = tokenDefinitions;
            _sectionService = sectionService;
            _searchEngine = searchEngine;
            _documentService = documentService;
        }
    }
}
