/*
 * Prepares and runs the mobile "mark as ready for implement" command for any document type, and
 * can chain a scanned-document attachment before it. FillDraft fills in the draft's nested
 * attach-scanned command only when the command's delegation is set to auto-implement. On execution
 * the mobile DTO becomes a domain command. Any attach-scanned command the client sent back runs
 * first, and then the main command runs, both through DocumentService.
 */
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Mobile.DTO.Command.Document;
using Demands.Services;
using Demands.Services.Extensions;

namespace Demands.Application.Mobile.CommandHandlers.Documents;

public class MarkAsReadyForImplementDocumentCommandMobileHandler<TMarkAsReadyForImplementCommandMobileDTO, TDocument>(
    IUserService userService,
    IDocumentService documentService
) : DocumentCommandMobileHandler<MarkAsReadyForImplementDocumentCommand, TMarkAsReadyForImplementCommandMobileDTO, TDocument>(
    userService, 
    documentService
)
    where TMarkAsReadyForImplementCommandMobileDTO : MarkAsReadyForImplementDocumentCommandMobileDTO, new()
    where TDocument : Document {
    protected override void FillDraft(TMarkAsReadyForImplementCommandMobileDTO draft, MarkAsReadyForImplementDocumentCommand command) {
        draft.AttachScannedDocumentOrderCommand = GetAttachScanned(command);
    }

    /// <summary>
    /// Sealed so subclasses change behaviour only through the overload below, which also receives
    /// the domain command already converted from the DTO.
    /// </summary>
    protected sealed override async Task ExecuteAsync(TMarkAsReadyForImplementCommandMobileDTO mobileDTO, TDocument document, CancellationToken ct) {
        var command = mobileDTO.FromMobileDTO<MarkAsReadyForImplementDocumentCommand>(document);
        await ExecuteAsync(mobileDTO, command, document);
    }

    protected virtual async Task ExecuteAsync(TMarkAsReadyForImplementCommandMobileDTO mobileDTO, MarkAsReadyForImplementDocumentCommand command, TDocument document) {
        // The attachment is executed before the main command, so the scan is already on the
        // document when it is marked ready.
        if (mobileDTO.AttachScannedDocumentOrderCommand != null) {
            var attachScannedDocumentCommand = mobileDTO.AttachScannedDocumentOrderCommand.FromMobileDTO(document);
            await DocumentService.ExecuteCommand(attachScannedDocumentCommand);    
        }

        await DocumentService.ExecuteCommand(command);
    }

    private AttachScannedDocumentCommandMobileDTO GetAttachScanned(MarkAsReadyForImplementDocumentCommand command) {
        // No attachment is offered unless the delegation auto-implements; otherwise the draft's
        // AttachScannedDocumentOrderCommand stays null and execution skips it.
        if (!command.Delegation.AutoImplement) return null;
        
        var attachScannedDocumentCommand = command.CreateNestedCommand2<AttachScannedDocumentCommand>();
        if (attachScannedDocumentCommand is null) return null;
        return attachScannedDocumentCommand.ToMobileDTO<AttachScannedDocumentCommandMobileDTO>();
    }
}
