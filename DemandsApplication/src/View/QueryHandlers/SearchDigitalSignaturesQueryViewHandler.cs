/*
 * Serves the current user's digital signatures as view DTOs and attaches drafts of the add and
 * remove signature commands, so the response carries both the list and the actions on it.
 * CanExecute and the draft filling depend on the profile passed in. The list itself is read from
 * the real employee behind the current user, whatever the profile.
 */
using Demands.Application.Requests;
using Demands.Application.View.CommandHandlers;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Queries;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Services;

namespace Demands.Application.View.QueryHandlers
{
    public class SearchDigitalSignaturesQueryViewHandler:QueryHandler<SearchDigitalSignaturesQueryViewDTO>
    {
        private readonly IUserService _userService;
        private readonly AddDigitalSignatureCommandViewHandler _addDigitalSignatureHandler;
        private readonly RemoveDigitalSignatureCommandViewHandler _removeDigitalSignatureHandler;

        public SearchDigitalSignaturesQueryViewHandler(IUserService userService, 
            AddDigitalSignatureCommandViewHandler addDigitalSignatureHandler,
            RemoveDigitalSignatureCommandViewHandler removeDigitalSignatureHandler)
        {
            _userService = userService;
            _addDigitalSignatureHandler = addDigitalSignatureHandler;
            _removeDigitalSignatureHandler = removeDigitalSignatureHandler;
        }

        /// <summary>
        /// Only profiles of type User may run this query.
        /// </summary>
        public override bool CanExecute(Profile profile)
        {
            return profile.Type == ProfileType.User;
        }

        protected override object Execute(SearchDigitalSignaturesQueryViewDTO request)
        {
            // Every signature of the real employee is listed, with no filtering.
            return _userService.User.RealEmployee.DigitalSignatures.Select(x => x.ToViewDTO()).ToList();
        }

        protected override void FillDraft(SearchDigitalSignaturesQueryViewDTO draft, Profile profile)
        {
            // Each command handler builds drafts for the same profile, and each set is reduced
            // with SingleWhenOnly before it is stored on the draft.
            draft.AddDigitalSignatureCommand = _addDigitalSignatureHandler.GetDrafts(profile).SingleWhenOnly();
            draft.RemoveDigitalSignatureCommand = _removeDigitalSignatureHandler.GetDrafts(profile).SingleWhenOnly();
        }
    }
}
