/*
 * Query handler for substitution details. The substitution service, the delete-substitutions
 * command handler and the user service are supplied through the constructor and kept in read-only
 * fields. The substitution search handler calls GetDrafts on it to fill its own draft.
 */
using Demands.Application.Requests;
using Demands.Application.View.CommandHandlers.Substitutions;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Queries.Substitutions;
using Demands.Services;

namespace Demands.Application.View.QueryHandlers.Substitutions
{
    public sealed class GetSubstitutionDetailsQueryViewHandler : QueryHandler<GetSubstitutionDetailsQueryViewDTO>
    {
        private readonly ISubstitutionService _substitutionService;

        private readonly DeleteSubstitutionsCommandViewHandler _deleteSubstitutionsHandler;

        private readonly IUserService _userService;

        public GetSubstitutionDetailsQueryViewHandler(ISubstitutionService substitutionService, DeleteSubstitutionsCommandViewHandler deleteSubstitutionsHandler, IUserService userService)
        {
            _substitutionService = substitutionService;
            _deleteSubstitutionsHandler = deleteSubstitutionsHandler;
            _userService = userService;
        }
    }
}
