/*
 * Handles the mobile "send to acquaintance" command, which can also bundle three follow-up
 * commands: take the document oneself, set responsibles and implement. FillDraft offers each
 * follow-up only when the profile's permissions, the available actions and the delegation rules
 * allow it. It also adds suggested comments, which only top managers receive. ExecuteAsync runs
 * the acquaintance send, then self-implementor, then set responsibles, then implement. The
 * self-implementor step must come before the other two because its new implementation slot is
 * copied into their DTOs.
 */
using Demands.Core;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Mobile.DTO.Command.Document;
using Demands.Services;
using Demands.Services.Actions.Documents;
using Demands.Services.Extensions;
using Demands.Services.Profiles;

namespace Demands.Application.Mobile.CommandHandlers.Documents;

public class SendToAcquaintanceDocumentCommandMobileHandler(
    IUserService userService,
    IDocumentService documentService,
    DemandsConfiguration config
) : DocumentCommandMobileHandler<SendToAcquaintanceDocumentCommand, SendToAcquaintanceDocumentCommandMobileDTO>(
    userService, 
    documentService
) {
    /// <summary>
    /// Configuration source for the suggested acquaintance comments.
    /// </summary>
    private readonly DemandsConfiguration config = config;
    
    protected override void FillDraft(
        SendToAcquaintanceDocumentCommandMobileDTO draft, 
        SendToAcquaintanceDocumentCommand command
    ) {
        draft.SetOneselfImplementorCommand = GetSetOneselfImplementor(command);
        draft.SetResponsiblesCommand = GetSetResponsibles(command);
        draft.ImplementCommand = GetImplement(command);
        draft.SuggestedComments = GetSuggestedComments(command);
    }

    /// <summary>
    /// Each follow-up runs only if the client sent its DTO back non-null.
    /// </summary>
    protected override async Task ExecuteAsync(SendToAcquaintanceDocumentCommandMobileDTO mobileDTO, Document document, CancellationToken ct) {
        var command = mobileDTO.FromMobileDTO<SendToAcquaintanceDocumentCommand>(document);

        // Drops appointments that are also chosen as responsibles, so nobody is both acquainted
        // and made responsible; e.g. acquaint A, B, C with responsible B leaves A, C.
        if (mobileDTO.SetResponsiblesCommand is not null) {
            command.AcquaintanceAppointments = command.AcquaintanceAppointments
                .Where(x => mobileDTO.SetResponsiblesCommand.Responsibles.All(r => r.Appointment.Id != x.Id))
                .ToList();
        }
        
        var action = DocumentService.GetActionFor<SendToAcquaintanceDocumentCommand>(document, command.Profile) as ISendToAcquaintanceDocumentAction;
        // The send is skipped when the action reports no one left to acquaint, but the follow-up
        // commands below still run.
        if (action.GetAppointmentsToAcquaint(command).Any()) {
            await DocumentService.ExecuteCommand(command);    
        }

        if (mobileDTO.SetOneselfImplementorCommand is not null) {
            var setOneselfImplementorCommand = mobileDTO.SetOneselfImplementorCommand.FromMobileDTO<SetOneselfImplementorDocumentCommand>(document);
            await DocumentService.ExecuteCommand(setOneselfImplementorCommand);

            // Both follow-ups must target the slot created by the self-implementor command, which
            // exists only after it has executed.
            if (mobileDTO.SetResponsiblesCommand is not null) {
                mobileDTO.SetResponsiblesCommand.Slot = setOneselfImplementorCommand.NewImplementationSlot.ToMobileDTO();
            }

            if (mobileDTO.ImplementCommand is not null) {
                mobileDTO.ImplementCommand.Slot = setOneselfImplementorCommand.NewImplementationSlot.ToMobileDTO();
            } 
        }
        
        
        if (mobileDTO.SetResponsiblesCommand is not null) {
            var setResponsiblesCommand = mobileDTO.SetResponsiblesCommand.FromMobileDTO<SetResponsiblesDocumentCommand>(document);
            await DocumentService.ExecuteCommand(setResponsiblesCommand);
        }

        if (mobileDTO.ImplementCommand is not null) {
            var implementCommand = mobileDTO.ImplementCommand.FromMobileDTO<ImplementDocumentCommand>(document);
            await DocumentService.ExecuteCommand(implementCommand);    
        }
    }

    private List<string> GetSuggestedComments(SendToAcquaintanceDocumentCommand command) {
        // Non-top-managers get an empty list; top managers get a copy of the configured comments.
        if (!command.Profile.Appointment.IsTopManager()) return [];
        
        return config.AcquaintanceSuggestedComments.ToList();
    }
    
    /// <summary>
    /// Offered only when the profile may implement documents, a self-implementor step is available
    /// and the delegation lets ImplementDocumentCommand pass.
    /// </summary>
    private ImplementDocumentCommandMobileDTO GetImplement(SendToAcquaintanceDocumentCommand command) {
        var document = command.Document;
        var profile = command.Profile;
        if (!ProfileContexts.For(profile).Permissions.Contains(ProfilePermission.DocumentImplement)) return null;
        if (GetSetOneselfImplementor(command) is null) return null;
        if (!command.CanPassDelegation<ImplementDocumentCommand>()) return null;
        
        var nestedCommand = new ImplementDocumentCommand();
        nestedCommand.CommandDelegation = command.CommandDelegation;
        nestedCommand.Document = document;
        nestedCommand.Profile = profile;
        // Preset comment sent with the bundled implement command.
        nestedCommand.Comment = "Ответа не требует";
        return nestedCommand.ToMobileDTO<ImplementDocumentCommandMobileDTO>();
    }

    /// <summary>
    /// Returns null when no nested self-implementor command can be created. The other builders use
    /// this as their availability check.
    /// </summary>
    private SetOneselfImplementorDocumentCommandMobileDTO GetSetOneselfImplementor(SendToAcquaintanceDocumentCommand command) {
        var commandNested = command.CreateNestedCommand2<SetOneselfImplementorDocumentCommand>();
        if (commandNested is null) return null;
        return commandNested.ToMobileDTO<SetOneselfImplementorDocumentCommandMobileDTO>();
    }

    private SetResponsiblesDocumentCommandMobileDTO GetSetResponsibles(SendToAcquaintanceDocumentCommand command) {
        var document = command.Document;
        var profile = command.Profile;
        // Requires the set-responsibles permission, a set-responsibles action for this document
        // and profile, and delegation that allows the command.
        if (!ProfileContexts.For(profile).Permissions.Contains(ProfilePermission.DocumentSetResponsibles)) return null;
        if (DocumentService.GetActionFor<SetResponsiblesDocumentCommand>(document, profile) is not ISetResponsiblesDocumentAction) return null;
        if (!command.CanPassDelegation<SetResponsiblesDocumentCommand>()) return null;

        // When the user can take the document themselves, a fresh command with AutoImplement set
        // is built instead of the generic nested one.
        if (GetSetOneselfImplementor(command) is not null) {
            var nestedCommand = new SetResponsiblesDocumentCommand();
            nestedCommand.CommandDelegation = command.CommandDelegation;
            nestedCommand.Document = document;
            nestedCommand.Profile = profile;
            nestedCommand.AutoImplement = true;
            return nestedCommand.ToMobileDTO<SetResponsiblesDocumentCommandMobileDTO>();    
        }
        
        var setResponsiblesCommandNested = command.CreateNestedCommand2<SetResponsiblesDocumentCommand>();
        if (setResponsiblesCommandNested is null) return null;
        return setResponsiblesCommandNested.ToMobileDTO<SetResponsiblesDocumentCommandMobileDTO>();
    }
}
