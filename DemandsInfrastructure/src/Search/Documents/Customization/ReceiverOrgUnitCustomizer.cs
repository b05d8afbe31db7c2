/*
 * Changes token suggestions for the receiver org unit field so that the current user's own org
 * units rank higher. The user is read from the user service on every call.
 */
using Demands.Core.Model;
using Demands.Core.Model.Search;
using Demands.Services;
using Demands.Services.Search;
using Demands.Core.Data.Interfaces;
using Cyriren.SearchEngine;

namespace Demands.Infrastructure.Search.Documents.Customization
{
    internal sealed class ReceiverOrgUnitCustomizer : TokenDefinitionCustomizer
    {
        private readonly IUserService _userService;

        public override TokenDefinition Definition => TokenDefinitions.ReceiverOrgUnit;

        private User User => _userService.User;

        public override void OnGetSuggestedTokens(string text, TokenGroup tokenGroup)
        {
            // GenerateValueId maps an org unit id to the same id the index stores, so BoostTokens
            // can find matching tokens. Both the appointment org unit and the operation org unit
            // of the main profile are boosted. If the two are the same unit, the same id is passed
            // twice.
            var userOrgUnitId = SearchEngine.GenerateValueId(User.AggregatedProfile.MainProfile.Appointment.OrgUnit.Id);
            var operationOrgUnitId = SearchEngine.GenerateValueId(User.AggregatedProfile.MainProfile.Appointment.OperationOrgUnit.Id);

            tokenGroup.BoostTokens(userOrgUnitId, operationOrgUnitId);
        }

        public ReceiverOrgUnitCustomizer(TokenDefinitionProvider tokenDefinitions, IUserService userService, ITokenFactory tokens)
            : base(tokenDefinitions, tokens)
        {
            _userService = userService;
        }
    }
}
