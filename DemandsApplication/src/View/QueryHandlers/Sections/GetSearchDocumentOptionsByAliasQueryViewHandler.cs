/*
 * Builds search options for the all-documents tab from a named alias. The tab is taken from the
 * sections cached for the current user's aggregated profile, and the result count is fixed at 20.
 * Only the expired-documents alias adds a preset token, which filters on the document user status
 * definition with the ExpiredDocuments value and carries that value's display name as its label.
 * Any other alias returns just the tab id and count, with no tokens set here.
 */
using System.Linq;
using System.Threading.Tasks;
using Demands.Application.Requests;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Queries.Sections;
using Demands.Application.View.DTO.Search;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Core.Model.Search;
using Demands.Services;
using Demands.Services.Search;
using System.Threading;

namespace Demands.Application.View.QueryHandlers.Sections
{
    public class GetSearchDocumentOptionsByAliasQueryViewHandler : QueryHandler<GetSearchDocumentOptionsByAliasQueryViewDTO>
    {
        IUserService userService { get; set; }

        SectionCache sectionCache { get; set; }

        ITokenFactory tokenFactory { get; set; }

        TokenDefinitionProvider tokenDefinitionProvider { get; set; }

        public GetSearchDocumentOptionsByAliasQueryViewHandler(IUserService userService, SectionCache sectionCache, ITokenFactory tokenFactory, TokenDefinitionProvider tokenDefinitionProvider)
        {
            this.userService = userService;
            this.sectionCache = sectionCache;
            this.tokenFactory = tokenFactory;
            this.tokenDefinitionProvider = tokenDefinitionProvider;
        }

        public override async Task<object> ExecuteAsync(GetSearchDocumentOptionsByAliasQueryViewDTO request, CancellationToken ct)
        {
            var sections = await sectionCache.Get(userService.User.AggregatedProfile, ct);

            // Single throws unless exactly one tab in the profile's sections has the all-documents
            // tab id.
            var tab = sections.SelectMany(x => x.Tabs).Single(x => x.Id == WellKnownSection.All.AllDocumentsTabId);

            var dto = new ListSearchOptionsViewDTO()
            {
                TabId = tab.Id,
                Count = 20
            };

            if (request.Alias == DocumentSearchViewService.ExpiredDocumentsSearchAlias)
            {
                var tokens = new System.Collections.Generic.List<Token>()
                {
                    tokenFactory.Create(tokenDefinitionProvider.DocumentUserStatus, DocumentUserStatus.ExpiredDocuments, false, DocumentUserStatus.ExpiredDocuments.GetDisplayName()),
                };

                // The tokens are converted to view DTOs so that the response carries no core model
                // objects.
                dto.Tokens = tokens.Select(x => x.ToViewDTO()).ToList();
            }

            return dto;
        }
    }
}
