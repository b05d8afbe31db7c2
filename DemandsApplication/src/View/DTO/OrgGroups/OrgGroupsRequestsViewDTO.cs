/*
 * Bundles three request templates for org groups: search, details lookup and creation. All three
 * are required, so an object initializer must set each one.
 */
using Demands.Application.View.DTO.Command.OrgGroups;
using Demands.Application.View.DTO.Queries.OrgGroups;

namespace Demands.Application.View.DTO.OrgGroups;

public class OrgGroupsRequestsViewDTO : ViewDTO
{
    public required SearchOrgGroupsQueryViewDTO SearchOrgGroupsQuery { get; set; }
    public required GetOrgGroupDetailsQueryViewDTO GetOrgGroupDetailsQuery { get; set; }
    public required CreateOrgGroupCommandViewDTO CreateOrgGroupCommand { get; set; }
}
