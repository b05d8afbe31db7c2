/*
 * Resolves the composition of an org group from component descriptions sent by the client.
 * Components without tokens are dropped, the rest are converted from view DTOs into domain
 * OrgGroupComponent objects, and the component service computes the composition, which is returned
 * as a view DTO.
 */
using Demands.Application.Requests;
using Demands.Core.Model.Organization.OrgGroups;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Services;
using Demands.Application.View.DTO.Queries.OrgGroups;
using Microsoft.Extensions.Logging;
using Demands.Application.View.DTO;

namespace Demands.Application.View.QueryHandlers.OrgGroups
{
    public class GetOrgGroupCompositionQueryViewHandler :
       QueryHandler<GetOrgGroupCompositionQueryViewDTO>
    {
        private readonly IOrgGroupComponentService _orgGroupComponentService;

        public GetOrgGroupCompositionQueryViewHandler(IOrgGroupComponentService orgGroupComponentService,
            ILogger<GetOrgGroupCompositionQueryViewDTO> logger)
        {          
            _orgGroupComponentService = orgGroupComponentService;
        }

        public override async Task<object> ExecuteAsync(
            GetOrgGroupCompositionQueryViewDTO request, CancellationToken ct)
        {
            // Components with an empty token list are removed before the call, so a request made
            // only of empty components reaches the service as an empty list.
            var components = request.Components
                .Where(x => !x.Tokens.IsEmpty())
                .Select(x => new OrgGroupComponent
                {
                    Type = x.Type,
                    Tokens = x.Tokens
                        .Select(x => x.FromViewDTO())
                        .ToList()
                })
                .ToList();
            // Each remaining component keeps its Type and gets its own converted token list; both
            // levels are materialized with ToList, so the service receives concrete lists rather
            // than deferred queries.
            return (await _orgGroupComponentService.GetComposition(components))
                .ToViewDTO();
        } 
    }
}
