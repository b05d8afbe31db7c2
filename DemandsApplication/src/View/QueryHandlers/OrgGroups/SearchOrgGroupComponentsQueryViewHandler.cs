/*
 * Searches for org group component tokens matching a term and a component type. The tokens the
 * client already selected are converted from view DTOs and passed to the component service along
 * with the term and type, and the found tokens are returned as a list of view DTOs.
 */
using Demands.Application.Requests;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.OrgGroups;
using Demands.Application.View.DTO.Queries.OrgGroups;
using Demands.Services;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Demands.Application.View.QueryHandlers.OrgGroups
{
    public class SearchOrgGroupComponentsQueryViewHandler :
        QueryHandler<SearchOrgGroupComponentsQueryViewDTO>
    {
        private readonly IOrgGroupComponentService _orgGroupComponentService;

        public SearchOrgGroupComponentsQueryViewHandler(IOrgGroupComponentService orgGroupComponentService) =>
            _orgGroupComponentService = orgGroupComponentService;

        public override async Task<object> ExecuteAsync(
            SearchOrgGroupComponentsQueryViewDTO request, CancellationToken ct)
        {
            // Converted eagerly with ToList, so the service gets a concrete list rather than a
            // deferred query over the request.
            var selectedTokens = request.SelectedTokens
                .Select(x => x.FromViewDTO())
                .ToList();
            // The mapped results are materialized, so the returned object is a finished list
            // rather than a lazy sequence over the service's result.
            return (await _orgGroupComponentService.SearchTokens(request.Term, request.Type, selectedTokens,
                null))
                .Select(x => x.ToViewDTO())
                .ToList();
        }
    }
}
