/*
 * Handles the mobile "take the document oneself as implementor" command, optionally with an
 * acquaintance step before it and a set-responsibles step after it. FillDraft offers both nested
 * commands. The set-responsibles draft is offered only when delegation allows it, and the
 * acquaintance draft only when a nested command can be created. Execution runs acquaintance, then
 * self-implementor, then set responsibles. The set-responsibles DTO gets its slot from the slot
 * the self-implementor command just created.
 */
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Mobile.DTO.Command.Document;
using Demands.Services;
using Demands.Services.Extensions;

namespace Demands.Application.Mobile.CommandHandlers.Documents;

public class SetOneselfImplementorDocumentCommandMobileHandler(
    IUserService userService, 
    IDocumentService documentService
) : DocumentCommandMobileHandler<SetOneselfImplementorDocumentCommand, SetOneselfImplementorDocumentCommandMobileDTO>(
    userService, 
    documentService
) {
    protected override void FillDraft(
        SetOneselfImplementorDocumentCommandMobileDTO draft, 
        SetOneselfImplementorDocumentCommand command
    ) {
        draft.SetResponsiblesCommand = GetSetResponsibles(command);
        draft.AcquaintanceWithCommand = GetAcquaintanceWith(command);
    }

    protected override async Task ExecuteAsync(
        SetOneselfImplementorDocumentCommandMobileDTO mobileDTO, 
        Document document, 
        CancellationToken ct
    ) {
        // Acquaintance is recorded before the user becomes implementor.
        if (mobileDTO.AcquaintanceWithCommand is not null) {
            var acquaintanceWithCommand = mobileDTO.AcquaintanceWithCommand.FromMobileDTO(document);
            await DocumentService.ExecuteCommand(acquaintanceWithCommand);
        }
        
        var setOneselfImplementorCommand = mobileDTO.FromMobileDTO<SetOneselfImplementorDocumentCommand>(document);
        await DocumentService.ExecuteCommand(setOneselfImplementorCommand);
        
        if (mobileDTO.SetResponsiblesCommand is not null) {
            // The slot exists only after the command above has executed, so this assignment cannot
            // move earlier.
            mobileDTO.SetResponsiblesCommand.Slot = setOneselfImplementorCommand.NewImplementationSlot.ToMobileDTO();
            var setResponsiblesCommand = mobileDTO.SetResponsiblesCommand.FromMobileDTO<SetResponsiblesDocumentCommand>(document);
            await DocumentService.ExecuteCommand(setResponsiblesCommand);
        }
    }

    /// <summary>
    /// Builds a fresh command with AutoImplement set rather than a generic nested one; returns null
    /// only when delegation blocks SetResponsiblesDocumentCommand.
    /// </summary>
    private SetResponsiblesDocumentCommandMobileDTO GetSetResponsibles(SetOneselfImplementorDocumentCommand parentCommand) {
        var document = parentCommand.Document;
        var profile = parentCommand.Profile;
        if (!parentCommand.CanPassDelegation<SetResponsiblesDocumentCommand>()) return null;
        
        var command = new SetResponsiblesDocumentCommand();
        command.CommandDelegation = parentCommand.CommandDelegation;
        command.Document = document;
        command.Profile = profile;
        command.AutoImplement = true;
        return command.ToMobileDTO<SetResponsiblesDocumentCommandMobileDTO>();
    }

    private AcquaintanceWithDocumentCommandMobileDTO GetAcquaintanceWith(SetOneselfImplementorDocumentCommand parentCommand) {
        var nestedCommand = (AcquaintanceWithDocumentCommand)parentCommand.CreateNestedCommand2<AcquaintanceWithDocumentCommand>();
        if (nestedCommand is null) return null;
        // The DTO is filled by hand. A missing document gives Guid.Empty, and a missing profile or
        // slot gives null.
        var mobile = new AcquaintanceWithDocumentCommandMobileDTO {
            Id = nestedCommand.Id,
            DocumentId = nestedCommand.Document?.Id ?? Guid.Empty,
            Profile = nestedCommand.Profile?.ToMobileDTO(),
            Slot = nestedCommand.Slot?.ToMobileDTO(),
            Comment = nestedCommand.Comment
        };
        return mobile;
    }
}
