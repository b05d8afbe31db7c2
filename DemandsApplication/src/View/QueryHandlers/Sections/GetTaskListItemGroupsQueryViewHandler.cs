/*
 * Lists the visible tasks of one document, grouped as requested, in the context of one tab. It
 * loads the document details, the user's holders and the tab, looked up by id across all of the
 * user's sections. The search engine first checks that the document matches the tab and request
 * tokens for those holders. Only then are the tasks converted, filtered, sorted and grouped by
 * DocumentSearchViewService.
 */
using Demands.Application.Requests;
using Demands.Application.View.DTO.Queries.Sections;
using Demands.Core.Model.Search;
using Demands.Services;
using Demands.Services.Search;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Services.Extensions;
using Demands.Core.Data.Interfaces;

using App = Demands.Application.View;

namespace Demands.Application.View.QueryHandlers.Sections;

public class GetTaskListItemGroupsQueryViewHandler : QueryHandler<GetTaskListItemGroupsQueryViewDTO>
{
    private IUserService _userService;
    private IDocumentService _documentService;
    private SectionCache _sectionCache;
    private ISearchEngine _engine;
    private App.DocumentSearchViewService _documentSearchService;

    public GetTaskListItemGroupsQueryViewHandler(IUserService userService, IDocumentService documentService,  SectionCache sectionCache, ISearchEngine searchEngine, App.DocumentSearchViewService documentSearchService)
    {
        _userService = userService;
        _documentService = documentService;
        _sectionCache = sectionCache;
        _engine = searchEngine;
        _documentSearchService = documentSearchService;
    }

    public override async Task<object> ExecuteAsync(GetTaskListItemGroupsQueryViewDTO request, CancellationToken ct)
    {
        var details = await _documentService.GetDetails(request.DocumentId);
        var holders = _userService.GetHolders();
        // The tab is found by id alone across every section; Single throws if no tab or more than
        // one tab has that id.
        var tab = (await _sectionCache.Get(_userService.User.AggregatedProfile, ct)).SelectMany(x => x.Tabs).Single(x => x.Id == request.TabId);

        var tokens = tab.Tokens.Concat<IToken>(request.Tokens);

        // A document outside the filter returns an empty array rather than null.
        if (!_engine.Check(details, tokens, holders))
            return new DTO.DocumentLists.ListItemGroupViewDTO[] { };

        // Hidden tasks are dropped and the rest are ordered by Title before they are handed to
        // grouping.
        var tasks = (from task in _engine.ConvertToDocumentWithTasksListItem(details, tab.SortTokenDefinition, holders).Tasks where task.ImplementationState != Demands.Core.Model.Signatures.ImplementationState.Hidden select task).OrderBy(x => x.Title);

        // ToList runs the deferred query here, before the handler returns.
        return (_documentSearchService.ApplyGroupBy(tasks, request.Group)).ToList();
    }
}
