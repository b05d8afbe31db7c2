/*
 * Loads one document, resolves the requested tab from the sections cached for the current user's
 * aggregated profile, and checks the document against the tab's tokens plus the request's tokens
 * with the current holders. If the document matches, the search engine turns it into an item that
 * carries its tasks. Only tasks whose implementation state is WellImplemented or
 * SubstantiatedNonCompliance are returned, as task view DTOs.
 */
using System.Linq;
using System.Threading.Tasks;
using Demands.Application.Requests;
using Demands.Application.View.DTO.Queries.Sections;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model.Signatures;
using Demands.Services;
using Demands.Services.Search;
using System.Threading;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.DocumentLists;
using Demands.Services.Extensions;

namespace Demands.Application.View.QueryHandlers.Sections
{
    public class GetImplementedTaskListItemsQueryViewHandler : QueryHandler<GetImplementedTaskListItemsQueryViewDTO>
    {
        private IDocumentService documentService { get; set; }

        private IUserService userService { get; set; }

        private ISearchEngine searchEngine { get; set; }

        private SectionCache sectionCache { get; set; }

        public GetImplementedTaskListItemsQueryViewHandler(IDocumentService documentService, IUserService userService, ISearchEngine searchEngine, SectionCache sectionCache)
        {
            this.documentService = documentService;
            this.userService = userService;
            this.searchEngine = searchEngine;
            this.sectionCache = sectionCache;
        }

        public override async Task<object> ExecuteAsync(GetImplementedTaskListItemsQueryViewDTO request, CancellationToken ct)
        {
            var document = await documentService.GetDetails(request.DocumentId);

            var holders = userService.GetHolders();

            var sections = await sectionCache.Get(userService.User.AggregatedProfile, ct);

            // Throws unless exactly one tab across all cached sections has the requested id.
            var tab = sections.SelectMany(x => x.Tabs).Single(x => x.Id == request.TabId);

            var checkTokens = tab.Tokens.Concat(request.Tokens);

            if (!searchEngine.Check(document, checkTokens, holders))
            {
                // A document that fails the check yields an empty array rather than null, so the
                // caller always receives a collection.
                return new TaskListItemViewDTO[0];
            }

            var list = searchEngine.ConvertToDocumentWithTasksListItem(document, tab.SortTokenDefinition, holders);

            // This filter is lazy and runs only when ToList materializes the result below.
            var checkTasks = list.Tasks.Where(x => x.ImplementationState.In(ImplementationState.WellImplemented, ImplementationState.SubstantiatedNonCompliance));

            return checkTasks.Select(x => x.ToViewDTO()).ToList();
        }
    }
}
