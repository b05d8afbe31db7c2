/*
 * Serves the api/v2/section HTTP endpoints by turning request parameters into query or command
 * objects, handing them to the user view service and casting each untyped result back to the
 * action's declared return type. Every query and command is stamped with the current user's
 * aggregated profile id, read through the User property. Most search and lookup actions first copy
 * request fields into the Serilog diagnostic context so those values are attached to the request's
 * log event. Edit is the only action that sends a command; the rest send queries.
 */
using Demands.Application.Public.View;
using Demands.Application.View.DTO.Command.Sections;
using Demands.Application.View.DTO.DocumentLists;
using Demands.Application.View.DTO.Queries.Sections;
using Demands.Application.View.DTO.Search;
using Demands.Core;
using Demands.Core.Model;
using Demands.Services;
using Demands.Web.Common;
using Demands.Web.Common.Filters;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Serilog;

namespace Demands.Web.Controllers
{
    /// <summary>
    /// Actions routed with the "[action]" token are reached by their method name, for example
    /// api/v2/section/SearchImplementedTasks, while GetDocumentListItem is reached at
    /// GetDocumentFrom instead.
    /// </summary>
    [Route("api/v2/section")]
    public class SectionViewController : BaseViewController, IViewController
    {
        /// <summary>
        /// Executes both queries and commands; results come back untyped, so each action casts
        /// them, and a result of any other type fails with InvalidCastException.
        /// </summary>
        private readonly IUserViewService _userViewService;
        /// <summary>
        /// Values set here are attached to the current request's completion log event rather than
        /// written as separate log entries.
        /// </summary>
        private readonly IDiagnosticContext _diagnosticContext;

        /// <summary>
        /// Resolved through the static service locator on every read instead of through the
        /// constructor, so the user comes from IUserService at the moment the action builds its
        /// query.
        /// </summary>
        private User User => Service<IUserService>.GetInstance().User;

        [HttpGet]
        [Route("GetTabFilter")]
        public async Task<TabFilterViewDTO> GetTabFilter(Guid sectionId, Guid tabId, CancellationToken ct)
        {
            var dto = new GetSectionTabFilterQueryViewDTO
            {
                ProfileId = User.AggregatedProfile.Id,
                SectionId = sectionId,
                TabId = tabId
            };

            // The tab filter is looked up for the pair of section and tab ids together with the
            // caller's profile, with nothing logged beforehand.
            return (TabFilterViewDTO)await _userViewService.ExecuteQuery(dto, ct);
        }

        [HttpPost]
        [Route("GetTabSuggestedTokens")]
        public async Task<List<TokenGroupViewDTO>> GetTabSuggestedTokens(
            [FromBody] GetTabSuggestedTokensViewDTO dto, CancellationToken ct)
        {
            _diagnosticContext.Set("SectionId", dto.SectionId);
            _diagnosticContext.Set("TabId", dto.TabId);
            // The third argument asks Serilog to destructure the token collection, so it is logged
            // as structured data rather than through its ToString.
            _diagnosticContext.Set("Tokens", dto.Tokens, true);

            var query = new GetSectionTabSuggestedTokensQueryViewDTO
            {
                ProfileId = User.AggregatedProfile.Id,
                SectionId = dto.SectionId,
                TabId = dto.TabId,
                Tokens = dto.Tokens
            };

            return (List<TokenGroupViewDTO>)await _userViewService.ExecuteQuery(query, ct);
        }

        /// <summary>
        /// Returns the same DTO type that Edit accepts, so a client can load a section, change it
        /// and post it back.
        /// </summary>
        [HttpGet]
        [Route("GetForEdit")]
        public async Task<SectionEditViewDTO> GetForEdit(Guid id, CancellationToken ct)
        {
            return (SectionEditViewDTO)await _userViewService.ExecuteQuery(
                new GetSectionForEditQueryViewDTO
                {
                    ProfileId = User.AggregatedProfile.Id,
                    SectionId = id
                }, ct);
        }


        /// <summary>
        /// The profile id is taken from the current user and never from the posted DTO, and dto.Id
        /// is forwarded as the SectionId.
        /// </summary>
        [HttpPost]
        [AuthorizeImpersonation]
        [Route("Edit")]
        public async Task Edit(SectionEditViewDTO dto, CancellationToken ct)
        {
            await _userViewService.ExecuteCommand(new EditSectionCommandViewDTO
            {
                AllSearchQueries = dto.AllSearchQueries,
                AllTokenDefinitions = dto.AllTokenDefinitions,
                SectionId = dto.Id,
                SuggestedSearchQueries = dto.SuggestedSearchQueries,
                SuggestedTokenDefinitions = dto.SuggestedTokenDefinitions,
                ProfileId = User.AggregatedProfile.Id
            }, ct);
        }

        /// <summary>
        /// Skip and Count are logged and forwarded unchanged; Group is forwarded but not logged.
        /// </summary>
        [HttpPost]
        [Route("SearchDocuments")]
        public async Task<List<DocumentListItemViewDTO>> SearchDocuments(
            [FromBody] ListSearchOptionsViewDTO dto, CancellationToken ct)
        {
            _diagnosticContext.Set("TabId", dto.TabId);
            _diagnosticContext.Set("Skip", dto.Skip);
            _diagnosticContext.Set("Count", dto.Count);
            _diagnosticContext.Set("Tokens", dto.Tokens, true);

            var query = new SearchDocumentsQueryViewDTO
            {
                ProfileId = User.AggregatedProfile.Id,
                TabId = dto.TabId,
                Count = dto.Count,
                Group = dto.Group,
                Skip = dto.Skip,
                Tokens = dto.Tokens
            };

            // Yields a flat list of documents, unlike SearchTasks, which returns grouped items.
            return (List<DocumentListItemViewDTO>)await _userViewService.ExecuteQuery(query, ct);
        }

        /// <summary>
        /// Takes the same search options as SearchDocuments but builds a task query and returns the
        /// items as groups.
        /// </summary>
        [HttpPost]
        [Route("SearchTasks")]
        public async Task<List<ListItemGroupViewDTO>> SearchTasks(
            [FromBody] ListSearchOptionsViewDTO dto, CancellationToken ct)
        {
            _diagnosticContext.Set("TabId", dto.TabId);
            _diagnosticContext.Set("Skip", dto.Skip);
            _diagnosticContext.Set("Count", dto.Count);
            _diagnosticContext.Set("Tokens", dto.Tokens, true);

            var query = new SearchTasksQueryViewDTO
            {
                ProfileId = User.AggregatedProfile.Id,
                TabId = dto.TabId,
                Count = dto.Count,
                Group = dto.Group,
                Skip = dto.Skip,
                Tokens = dto.Tokens
            };

            return (List<ListItemGroupViewDTO>)await _userViewService.ExecuteQuery(query, ct);
        }

        /// <summary>
        /// Same input and logging as SearchTasks, but the result is a flat list of task items with
        /// no grouping.
        /// </summary>
        [HttpPost]
        [Route("[action]")]
        public async Task<List<TaskListItemViewDTO>> SearchImplementedTasks(
            [FromBody] ListSearchOptionsViewDTO dto, CancellationToken ct)
        {
            _diagnosticContext.Set("TabId", dto.TabId);
            _diagnosticContext.Set("Skip", dto.Skip);
            _diagnosticContext.Set("Count", dto.Count);
            _diagnosticContext.Set("Tokens", dto.Tokens, true);

            var query = new SearchImplementedTasksQueryViewDTO
            {
                ProfileId = User.AggregatedProfile.Id,
                TabId = dto.TabId,
                Count = dto.Count,
                Group = dto.Group,
                Skip = dto.Skip,
                Tokens = dto.Tokens
            };

            return (List<TaskListItemViewDTO>)await _userViewService.ExecuteQuery(query, ct);
        }

        /// <summary>
        /// Unlike the list searches, the query carries no section or tab id, only the typed term
        /// and the tokens already chosen.
        /// </summary>
        [HttpPost]
        [Route("SearchTokens")]
        public async Task<List<TokenGroupViewDTO>> SearchTokens(
            [FromBody] TokenSearchOptionsViewDTO dto, CancellationToken ct)
        {
            _diagnosticContext.Set("Term", dto.Term);
            _diagnosticContext.Set("SelectedTokens", dto.SelectedTokens, true);

            var query = new SearchTokensQueryViewDTO
            {
                ProfileId = User.AggregatedProfile.Id,
                Term = dto.Term,
                SelectedTokens = dto.SelectedTokens
            };

            return (List<TokenGroupViewDTO>)await _userViewService.ExecuteQuery(query, ct);
        }

        /// <summary>
        /// Uses the same input as SearchTokens but logs nothing, and the cancellation token
        /// defaults so the method can also be called without one.
        /// </summary>
        [HttpPost]
        [Route("GetTextToken")]
        public async Task<TokenViewDTO> GetTextToken(
            [FromBody] TokenSearchOptionsViewDTO dto, CancellationToken ct = default)
        {
            var query = new GetSectionTextTokenQueryViewDTO
            {
                ProfileId = User.AggregatedProfile.Id,
                Term = dto.Term,
                SelectedTokens = dto.SelectedTokens
            };

            return (TokenViewDTO)await _userViewService.ExecuteQuery(query, ct);
        }

        /// <summary>
        /// The route name differs from the method name, so clients must call GetDocumentFrom.
        /// </summary>
        [HttpPost]
        [Route("GetDocumentFrom")]
        public async Task<DocumentListItemViewDTO> GetDocumentListItem([FromBody] GetListItemViewDTO dto,
            CancellationToken ct)
        {
            // Records the document id through a shared helper rather than setting a named property
            // inline.
            _diagnosticContext.SetDocumentId(dto.DocumentId);

            var query = new GetDocumentListItemQueryViewDTO
            {
                ProfileId = User.AggregatedProfile.Id,
                DocumentId = dto.DocumentId,
                Group = dto.Group,
                TabId = dto.TabId,
                Tokens = dto.Tokens
            };

            return (DocumentListItemViewDTO)await _userViewService.ExecuteQuery(query, ct);
        }

        /// <summary>
        /// The cast to IReadOnlyList succeeds for any returned object implementing that interface,
        /// such as a List.
        /// </summary>
        [HttpPost]
        [Route("[action]")]
        public async Task<IReadOnlyList<ListItemGroupViewDTO>> GetTaskListItemGroups(
            [FromBody] GetListItemViewDTO dto, CancellationToken ct)
        {
            _diagnosticContext.SetDocumentId(dto.DocumentId);

            var query = new GetTaskListItemGroupsQueryViewDTO
            {
                ProfileId = User.AggregatedProfile.Id,
                DocumentId = dto.DocumentId,
                Group = dto.Group,
                TabId = dto.TabId,
                Tokens = dto.Tokens
            };

            return (IReadOnlyList<ListItemGroupViewDTO>)await _userViewService.ExecuteQuery(query, ct);
        }

        /// <summary>
        /// Carries the same document, group, tab and token fields as GetTaskListItemGroups but
        /// returns the items without grouping.
        /// </summary>
        [HttpPost]
        [Route("[action]")]
        public async Task<IReadOnlyList<TaskListItemViewDTO>> GetImplementedTaskListItems(
            [FromBody] GetListItemViewDTO dto, CancellationToken ct)
        {
            _diagnosticContext.SetDocumentId(dto.DocumentId);

            var query = new GetImplementedTaskListItemsQueryViewDTO()
            {
                ProfileId = User.AggregatedProfile.Id,
                DocumentId = dto.DocumentId,
                Group = dto.Group,
                TabId = dto.TabId,
                Tokens = dto.Tokens
            };

            return (IReadOnlyList<TaskListItemViewDTO>)await _userViewService.ExecuteQuery(query, ct);
        }

        /// <summary>
        /// Returns the same search options type that SearchDocuments, SearchTasks and
        /// SearchImplementedTasks accept, so a saved alias can be turned into options and posted to
        /// one of them.
        /// </summary>
        [HttpGet]
        [Route("GetSearchDocumentOptionsByAlias")]
        public async Task<ListSearchOptionsViewDTO> GetSearchDocumentOptionsByAlias(string alias,
            CancellationToken ct)
        {
            var query = new GetSearchDocumentOptionsByAliasQueryViewDTO
            {
                ProfileId = User.AggregatedProfile.Id,
                Alias = alias
            };

            return (ListSearchOptionsViewDTO)await _userViewService.ExecuteQuery(query, ct);
        }

        /// <summary>
        /// Dependency injection supplies only these two services; the current user is fetched
        /// separately through the User property.
        /// </summary>
        public SectionViewController(IUserViewService userViewService, IDiagnosticContext diagnosticContext)
        {
            _userViewService = userViewService;
            _diagnosticContext = diagnosticContext;
        }
    }
}
