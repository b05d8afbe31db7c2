/*
 * Returns the current user's view model from UserViewService, extended with a draft of the profile
 * history query, a draft of the mark-history-as-read command and the list of application links.
 * Both drafts are built from the id of the user's aggregated profile. The dependencies arrive
 * through the constructor and are only read afterwards.
 */
using Demands.Application.Requests;
using Demands.Application.View.CommandHandlers.Users;
using Demands.Application.View.DTO.Queries.Users;
using Demands.Application.View.DTO.User;
using Demands.Application.View.QueryHandlers;
using Demands.Services;

namespace Demands.Application.View.QueryHandlers.Users
{
    public class GetUserQueryViewHandler : QueryHandler<GetUserQueryViewDTO>
    {
        private IUserService _userService;
        private UserViewService _userViewService;
        private MarkProfileHistoryAsReadCommandViewHandler _markHistoryAsReadCommandViewHandler;
        private GetProfileHistoryQueryViewHandler _getHistoryQueryViewHandler;
        private IAppLinkViewService _appLinkService;

        public override async Task<object> ExecuteAsync(GetUserQueryViewDTO request, CancellationToken ct)
        {
            // The view model is loaded first and then extended, and the three assignments below
            // replace whatever the service put in those properties.
            var viewDTO = await _userViewService.Get(ct);

            // The drafts use the aggregated profile id, not the id of any single profile.
            var profileId = _userService.User.AggregatedProfile.Id;
            viewDTO.GetHistoryQuery = _getHistoryQueryViewHandler.GetDraft(profileId);
            viewDTO.MarkHistoryAsReadCommand = _markHistoryAsReadCommandViewHandler.GetDraft(profileId);
            // The app link service receives the user service itself rather than a resolved user.
            viewDTO.AppLinks = _appLinkService.GetAll(_userService);

            return viewDTO;
        }

        public GetUserQueryViewHandler(IUserService userService, UserViewService userViewService,
            MarkProfileHistoryAsReadCommandViewHandler markHistoryAsReadCommandViewHandler,
            GetProfileHistoryQueryViewHandler getHistoryQueryViewHandler, IAppLinkViewService appLinkService)
        {
            _userService = userService;
            _userViewService = userViewService;
            _markHistoryAsReadCommandViewHandler = markHistoryAsReadCommandViewHandler;
            _getHistoryQueryViewHandler = getHistoryQueryViewHandler;
            _appLinkService = appLinkService;
        }
    }
}
