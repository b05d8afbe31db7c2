/*
 * Collects the requests the org group screen can issue for one of the signed-in user's profiles:
 * search, create and details. The profile is looked up by the request's ProfileId among the user's
 * aggregated profiles, then each of the three handlers produces its drafts for that profile, and
 * SingleWhenOnly reduces each handler's drafts to one value for the matching DTO property.
 */
using Demands.Application.Requests;
using Demands.Application.View.CommandHandlers.OrgGroups;
using Demands.Application.View.DTO.OrgGroups;
using Demands.Application.View.DTO.Queries.OrgGroups;
using Demands.Core.Model.Profiles;
using Demands.Services;
using System.Linq;


namespace Demands.Application.View.QueryHandlers.OrgGroups
{
    public class GetOrgGroupRequestsQueryViewHandler :
        QueryHandler<GetOrgGroupRequestsQueryViewDTO>
    {
        private readonly SearchOrgGroupsQueryViewHandler _searchOrgGroupsQueryHandler;
        private readonly CreateOrgGroupCommandViewHandler _createOrgGroupCommandHandler;
        private readonly GetOrgGroupDetailsQueryViewHandler _getOrgGroupDetailsQueryHandler;
        private readonly IUserService _userService;

        public GetOrgGroupRequestsQueryViewHandler(SearchOrgGroupsQueryViewHandler searchOrgGroupsQueryHandler,
            CreateOrgGroupCommandViewHandler createOrgGroupCommandHandler,
            GetOrgGroupDetailsQueryViewHandler getOrgGroupDetailsQueryHandler, IUserService userService)
        {
            _searchOrgGroupsQueryHandler = searchOrgGroupsQueryHandler;
            _createOrgGroupCommandHandler = createOrgGroupCommandHandler;
            _getOrgGroupDetailsQueryHandler = getOrgGroupDetailsQueryHandler;
            _userService = userService;
        }

        protected override object Execute(GetOrgGroupRequestsQueryViewDTO request)
        {
            // SingleOrDefault gives null when no profile of the current user has the requested id,
            // and that null is passed on to every GetDrafts call below; it throws
            // InvalidOperationException if two profiles share the id.
            var profile = _userService.User.AggregatedProfile.Profiles
                .SingleOrDefault(x => x.Id == request.ProfileId);

            // Each property is filled from the handler that processes that request type, so the
            // draft matches what the handler itself would accept.
            return new OrgGroupsRequestsViewDTO
            {
                SearchOrgGroupsQuery = _searchOrgGroupsQueryHandler.GetDrafts(profile).SingleWhenOnly(),
                CreateOrgGroupCommand = _createOrgGroupCommandHandler.GetDrafts(profile).SingleWhenOnly(),
                GetOrgGroupDetailsQuery = _getOrgGroupDetailsQueryHandler.GetDrafts(profile).SingleWhenOnly()
            };
        }
    }
}
