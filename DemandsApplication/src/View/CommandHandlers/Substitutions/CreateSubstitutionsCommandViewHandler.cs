/*
 * Creates a batch of substitutions for the operation profile chosen in the request and announces
 * role changes for the affected org units. CanExecute decides whether the action is available to a
 * profile. ExecuteAsync converts each requested item and checks every one against the current
 * user's permissions. It then adds them all through the substitution service and raises one
 * roles-changed event per distinct org unit.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Demands.Application.Extensions;
using Demands.Application.Requests;
using Demands.Application.View.DTO.Command.Substitutions;
using Demands.Application.View.DTO.RolesConfiguration.Substitutions;
using Demands.Core.Model;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Services.Events.Domain;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;

namespace Demands.Application.View.CommandHandlers.Substitutions;

public partial class CreateSubstitutionsCommandViewHandler : CommandHandler<CreateSubstitutionsCommandViewDTO> {

    private readonly IDomainEventService _domainEventService;

    private readonly ISubstitutionService _substitutionService;

    private readonly IUserService _userService;

    private readonly IOrgGroupService _orgGroupService;

    /// <summary>
    /// Access is granted to role admins, to anyone whose real employee holds an appointment with
    /// subordinates, or to a profile whose appointment belongs to the substitution responsibles org
    /// group.
    /// </summary>
    public override bool CanExecute(Profile profile) {
        var isAdmin = _userService.IsRoleAdmin();
        var isBoss = profile.RealEmployee.Appointments.Any(
            x => x.GetSubordinates().Any()
        );

        return isAdmin || isBoss || IsResponsible(profile.Appointment);

        bool IsResponsible(Appointment appointment) {
            // A missing responsibles group counts as not responsible instead of failing.
            var group = _orgGroupService.Get(WellKnown.OrgGroups.SubstitutionResponsiblesId);
            return group != null && _orgGroupService.GetComposition(group).Appointments.Contains(appointment);
        }
    }

    public override async Task<object> ExecuteAsync(CreateSubstitutionsCommandViewDTO request, CancellationToken ct) {
        // Sets the acting profile before any substitution is built or checked.
        _userService.User.SetOperationProfile(request.ProfileId);
        // All substitutions of one request share this batch id and the creator's real employee id.
        var batchId = Guid.NewGuid();
        var creatorPersonId = _userService.User.RealEmployeeId;
        var substitutionToAdd = request.Substitutions.Select(
            x => FromViewDTO(x, batchId, creatorPersonId)
        ).ToList();
        // Every item is validated before AddAsync, so a single failing item throws and none of the
        // batch is added.
        substitutionToAdd.ForEach(Validate);
        await _substitutionService.AddAsync(substitutionToAdd, ct);

        // Distinct collapses shared units, so three substitutions in two org units raise two
        // events.
        foreach (var orgUnit in substitutionToAdd.Select(x => x.Appointment.OrgUnit).Distinct()) {
            await _domainEventService.RaiseRolesChanged(orgUnit);
        }
        return null;
    }

    private void Validate(Substitution substitution) {
        var responsibles = _orgGroupService.GetSubstitutionResponsibles();
        var validationError = substitution.GetParticipantsValidationError(_userService, responsibles);

        if (validationError != null) {
            throw new LackPermissionException(
                $"User has no permissions to create substitution {substitution}. " +
                $"Reason: {validationError}"
            );
        }
    }

    public CreateSubstitutionsCommandViewHandler(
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
