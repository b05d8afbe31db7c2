/*
 * Handles org group details queries, taking the user service, the org group service and the delete
 * and edit org group command handlers as dependencies. Apart from its constructor it declares no
 * members, so execution, permission checks and draft creation are those inherited from
 * QueryHandler. GetOrgGroupRequestsQueryViewHandler calls GetDrafts on it to supply the details
 * query draft.
 */
using Demands.Application.Requests;
using Demands.Application.View.CommandHandlers.OrgGroups;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.OrgGroups;
using Demands.Application.View.DTO.Queries.OrgGroups;
using Demands.Core;
using Demands.Core.Model.Profiles;
using Demands.Services;
using System.Runtime.CompilerServices;
using HandleableViewDtoResult = Demands.Application.View.HandleableViewDtoResult<Demands.Application.View.DTO.OrgGroups.OrgGroupDetailsViewDTO>;

namespace Demands.Application.View.QueryHandlers.OrgGroups
{
    public class GetOrgGroupDetailsQueryViewHandler :
        QueryHandler<GetOrgGroupDetailsQueryViewDTO>
    {
        private readonly IUserService _userService;
        private readonly DeleteOrgGroupCommandViewHandler _deleteOrgGroupHandler;
        private readonly EditOrgGroupCommandViewHandler _editOrgGroupHandler;
        private readonly IOrgGroupService _orgGroupService;

        /// <summary>
        /// The command handlers are requested as concrete types, so the dependency container must
        /// be able to resolve those classes directly.
        /// </summary>
        public GetOrgGroupDetailsQueryViewHandler(IUserService userService,
            DeleteOrgGroupCommandViewHandler deleteOrgGroupHandler,
            EditOrgGroupCommandViewHandler editOrgGroupHandler, IOrgGroupService orgGroupService)
        {
            _userService = userService;
            _deleteOrgGroupHandler = deleteOrgGroupHandler;
            _editOrgGroupHandler = editOrgGroupHandler;
            _orgGroupService = orgGroupService;
        }    
    }
}
