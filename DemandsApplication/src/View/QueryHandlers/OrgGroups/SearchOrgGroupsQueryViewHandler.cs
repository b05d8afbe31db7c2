/*
 * Returns one page of org groups matching a term, mapped to view DTOs and sorted by name.
 */
using Demands.Application.View.DTO;
using Demands.Application.Requests;
using Demands.Application.View.DTO.Queries.OrgGroups;
using Demands.Services;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Demands.Application.View.QueryHandlers.OrgGroups
{
    public class SearchOrgGroupsQueryViewHandler :
        QueryHandler<SearchOrgGroupsQueryViewDTO>
    {
        private readonly IOrgGroupService _orgGroupService;

        public SearchOrgGroupsQueryViewHandler(IOrgGroupService orgGroupService) =>
            _orgGroupService = orgGroupService;

        public override async Task<object> ExecuteAsync(SearchOrgGroupsQueryViewDTO request, CancellationToken ct)
        {
            // The service applies Skip and Count first, so the Name sort orders only the returned
            // page, and it runs when the caller enumerates the result.
            return (await _orgGroupService.Search(request.Term, request.Skip, request.Count))
                .Select(x => x.ToViewDTO())
                .OrderBy(x => x.Name);
        }            
    }
}
