/*
 * Loads one document's details and resolves the requested tab from the sections cached for the
 * current user's aggregated profile. It then checks the document against the tab's own tokens plus
 * the request's extra tokens, using the current holders. On a match the search engine turns the
 * document into a list item, ordered by the tab's sort definition, and returns its view DTO;
 * otherwise it returns null.
 */
using System.Linq;
using System.Threading.Tasks;
using Demands.Application.Requests;
using Demands.Application.View.DTO.Queries.Sections;
using Demands.Core.Data.Interfaces;
using Demands.Services;
using Demands.Services.Search;
using System.Threading;
using Demands.Application.View.DTO;
using Demands.Services.Extensions;

namespace Demands.Application.View.QueryHandlers.Sections
{
    public class GetDocumentListItemQueryViewHandler : QueryHandler<GetDocumentListItemQueryViewDTO>
    {
        readonly IDocumentService documentService;

        readonly IUserService userService;

        readonly SectionCache sectionCache;

        readonly ISearchEngine searchEngine;

        public GetDocumentListItemQueryViewHandler(IDocumentService documentService, IUserService userService, SectionCache sectionCache, ISearchEngine searchEngine)
        {
            this.documentService = documentService;
            this.userService = userService;
            this.sectionCache = sectionCache;
            this.searchEngine = searchEngine;
        }

        public override async Task<object> ExecuteAsync(GetDocumentListItemQueryViewDTO request, CancellationToken ct)
        {
            var document = await documentService.GetDetails(request.DocumentId);

            var holders = userService.GetHolders();

            var sections = await sectionCache.Get(userService.User.AggregatedProfile, ct);

            // Single searches the tabs of every section and throws unless exactly one tab has this
            // id, so the tab must be visible to the user's profile.
            var tab = sections.SelectMany(x => x.Tabs).Single(x => x.Id == request.TabId);

            var checkTokens = tab.Tokens.Concat(request.Tokens);

            var matched = searchEngine.Check(document, checkTokens, holders);

            return matched ? searchEngine.ConvertDocumentToListItem(document, tab.SortTokenDefinition, holders).ToViewDTO() : null;
        }
    }
}
