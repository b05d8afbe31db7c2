/*
 * Lists the procurations in which the current user's real employee is the proxy and attaches a
 * draft of the single-procuration query for the given profile. Only profiles of type User may run
 * it.
 */
using Demands.Application.Requests;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Queries;
using Demands.Application.View.QueryHandlers.Users;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Services;

namespace Demands.Application.View.QueryHandlers
{
    public class SearchProcurationsQueryViewHandler:QueryHandler<SearchProcurationsQueryViewDTO>
    {
        private readonly IUserService _userService;
        private readonly GetProcurationQueryViewHandler _getProcurationHandler;

        public SearchProcurationsQueryViewHandler(IUserService userService, GetProcurationQueryViewHandler getProcurationHandler)
        {
            _userService = userService;
            _getProcurationHandler = getProcurationHandler;
        }

        public override bool CanExecute(Profile profile)
        {
            return profile.Type == ProfileType.User;
        }

        protected override object Execute(SearchProcurationsQueryViewDTO request)
        {
            // Procurations with no authorities are left out of the list. Parse in the procuration
            // upload handler applies the same rule when a procuration is registered.
            return _userService.User.RealEmployee.ProxyProcurations.Where(x => x.Authorities.Any())
                .Select(x => x.ToViewDTO()).ToList();
        }

        protected override void FillDraft(SearchProcurationsQueryViewDTO draft, Profile profile)
        {
            // The get-procuration draft is built for the same profile and reduced with
            // SingleWhenOnly.
            draft.GetProcurationQuery = _getProcurationHandler.GetDrafts(profile).SingleWhenOnly();
        }
    }
}
