/*
 * Suggests tokens for the author org-unit definition by boosting the current user's org units
 * within the suggestion group. On each call it reads the user from the injected user service,
 * follows the main profile's appointment to its org unit and operation org unit, converts both ids
 * to search-engine value ids, and passes them to the group's BoostTokens. The suggestion text is
 * not used.
 */
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Core.Model.Search;
using Demands.Services;
using Demands.Services.Search;

using Cyriren.SearchEngine;

namespace Demands.Infrastructure.Search.Documents.Customization
{
    internal sealed class AuthorOrgUnitCustomizer : TokenDefinitionCustomizer
    {
        #region Overrides

        public override TokenDefinition Definition => TokenDefinitions.AuthorOrgUnit;

        private User User => _userService.User;

        public override void OnGetSuggestedTokens(string text, TokenGroup tokenGroup)
        {
            // The whole chain from the user down to each org unit's Id is dereferenced without
            // null checks, so a missing appointment or org unit throws here.
            var orgUnitId = SearchEngine.GenerateValueId(User.AggregatedProfile.MainProfile.Appointment.OrgUnit.Id);
            var operationOrgUnitId = SearchEngine.GenerateValueId(User.AggregatedProfile.MainProfile.Appointment.OperationOrgUnit.Id);

            tokenGroup.BoostTokens(orgUnitId, operationOrgUnitId);
        }

        #endregion

        #region Fields

        private readonly IUserService _userService;

        #endregion

        #region Constructors

        public AuthorOrgUnitCustomizer(TokenDefinitionProvider tokenDefinitions, IUserService userService, ITokenFactory tokens)
            : base(tokenDefinitions, tokens)
        {
            _userService = userService;
        }

        #endregion
    }
}
