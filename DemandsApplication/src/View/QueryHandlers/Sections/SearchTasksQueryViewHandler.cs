/*
 * Finds the unverified tasks on documents the current user can see within one section tab, then
 * groups them for display. The tab supplies fixed search tokens and sorting, and the request adds
 * its own tokens, paging and grouping.
 */
using Demands.Application.View.DTO;
using Demands.Application.Requests;
using Demands.Application.View.DTO.DocumentLists;
using Demands.Application.View.DTO.Queries.Sections;
using Demands.Application.View.DTO.Search;
using Demands.Services;
using Demands.Services.Extensions;
using Demands.Services.Search;
using System.Threading.Tasks;

namespace Demands.Application.View.QueryHandlers.Sections
{
    public class SearchTasksQueryViewHandler : QueryHandler<SearchTasksQueryViewDTO> {
        private SectionCache sectionCache;
        private IUserService userService;
        private DocumentSearchService searchService;
        private DocumentSearchViewService documentSearchService;

        public SearchTasksQueryViewHandler(SectionCache sectionCache, IUserService userService, DocumentSearchService searchService, DocumentSearchViewService documentSearchService) {
            this.sectionCache = sectionCache;
            this.userService = userService;
            this.searchService = searchService;
            this.documentSearchService = documentSearchService;
        }

        public async override Task<object> ExecuteAsync(SearchTasksQueryViewDTO request, CancellationToken ct) {
            // Single throws when no tab in the user's sections has TabId, or when more than one
            // does.
            var tab = (await sectionCache.Get(userService.User.AggregatedProfile, ct)).SelectMany(x => x.Tabs).Single(x => x.Id == request.TabId);

            // Null request tokens are dropped. Union removes any request token equal to one of the
            // tab's tokens, so the tab's restrictions always stay in force.
            var restricions = request.Tokens.Where(x => x != null).Select(x => x.ToResultToken()).Union(tab.Tokens).ToArray();

            // Skip and Count go into the search options, so they page the search results rather
            // than the flattened task list built below.
            var searchOptions = new Core.Model.Search.SearchOptions(
              userService.GetHolders(),
              restricions,
              tab.SortTokenDefinition,
              tab.SortDirection,
              tab.SortField, request.Skip, request.Count);

            var test = await searchService.GetWithTasks(searchOptions, ct);

            // The Title ordering happens before ApplyGroupBy, which receives the tasks in that
            // order.
            var tasks = test
                .SelectMany(x => x.Tasks)
                .Where(x => !x.IsVerified())
                .OrderBy(x => x.Title);
            return documentSearchService.ApplyGroupBy(tasks, request.Group).ToList();
        }
    }
}
