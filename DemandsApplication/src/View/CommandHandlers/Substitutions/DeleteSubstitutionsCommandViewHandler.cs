/*
 * Deletes substitutions by id under the operation profile given in the request, after checking
 * that the current user may change each one. It then raises one roles-changed event per distinct
 * org unit involved. GetDraft builds the delete request for a set of substitutions and returns
 * null when any of them would fail the same permission check.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Demands.Application.Extensions;
using Demands.Application.Requests;
using Demands.Application.View.DTO.Command.Substitutions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Services.Events.Domain;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;

namespace Demands.Application.View.CommandHandlers.Substitutions;

public sealed class DeleteSubstitutionsCommandViewHandler : CommandHandler<DeleteSubstitutionsCommandViewDTO> {

    private readonly IDomainEventService _domainEventService;

    private readonly ISubstitutionService _substitutionService;

    private readonly IUserService _userService;

    private readonly IOrgGroupService _orgGroupService;

    public override async Task<object> ExecuteAsync(DeleteSubstitutionsCommandViewDTO request, CancellationToken ct) {
        _userService.User.SetOperationProfile(request.ProfileId);
        // Substitutions are loaded one by one through the service and all are validated before
        // RemoveAsync, so one disallowed item throws and nothing is removed.
        var substitutions = request.Ids.Select(x => _substitutionService.Get(x)).ToList();
        substitutions.ForEach(Validate);
        await _substitutionService.RemoveAsync(substitutions, ct);

        // Org units come from the substitutions already loaded in memory, so they are still
        // available after the removal.
        foreach (var orgUnit in substitutions.Select(x => x.Appointment.OrgUnit).Distinct()) {
            await _domainEventService.RaiseRolesChanged(orgUnit);
        }
        return null;
    }

    public DeleteSubstitutionsCommandViewDTO GetDraft(
        IReadOnlyCollection<Substitution> substitutions,
        Profile profile
    ) {
        var responsibles = _orgGroupService.GetSubstitutionResponsibles();

        // One substitution the user may not change makes the whole draft null, rather than
        // producing a draft for the remaining ones.
        if (substitutions.Any(x => x.GetParticipantsValidationError(_userService, responsibles) != null)) {
            return null;
        }

        return new DeleteSubstitutionsCommandViewDTO {
            ProfileId = profile.Id,
            Ids = substitutions.Select(x => x.Id).ToArray()
        };
    }

    private void Validate(Substitution substitution) {
        // The responsibles group is read again for each substitution being validated.
        var responsibles = _orgGroupService.GetSubstitutionResponsibles();
        var validationError = substitution.GetParticipantsValidationError(_userService, responsibles);

        if (validationError != null) {
            throw new LackPermissionException(
                $"User has no permissions to delete substitution {substitution}. " +
                $"Reason: {validationError}"
            );
        }
    }

    public DeleteSubstitutionsCommandViewHandler(
        ISubstitutionService substitutionService,
        IDomainEventService domainEventService,
        IUserService userService,
        IOrgGroupService orgGroupService
    ) {
        _substitutionService = substitutionService;
        _domainEventService = domainEventService;
        _userService = userService;
        _orgGroupService = orgGroupService;
    }

}
