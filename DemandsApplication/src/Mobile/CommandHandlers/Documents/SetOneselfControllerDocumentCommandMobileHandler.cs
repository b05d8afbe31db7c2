/*
 * Handles a mobile request to take control of a document oneself, optionally followed by assigning
 * further controllers in the same submission. FillDraft offers a set-controllers step only when
 * delegation permits it. ExecuteAsync runs the take-control command first, then, if the client
 * sent that step back, points it at the newly created seat and runs it. The order is fixed because
 * the second command depends on the seat the first one creates.
 */
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Mobile.DTO.Command.Document;
using Demands.Services;
using Demands.Services.Extensions;

namespace Demands.Application.Mobile.CommandHandlers.Documents;

/// <summary>
/// Taking control oneself, optionally followed by assigning further controllers.
/// </summary>
public class SetOneselfControllerDocumentCommandMobileHandler(
    IUserService userService,
    IDocumentService documentService
) : DocumentCommandMobileHandler<SetOneselfControllerDocumentCommand, SetOneselfControllerDocumentCommandMobileDTO>(
    userService, 
    documentService
) {
    protected override void FillDraft(
        SetOneselfControllerDocumentCommandMobileDTO draft, 
        SetOneselfControllerDocumentCommand command
    ) {
        // Stays null when delegation cannot pass, so the draft offers no follow-up and
        // ExecuteAsync skips it.
        draft.SetControllersCommand = GetSetControllers(command);
    }

    protected override async Task ExecuteAsync(SetOneselfControllerDocumentCommandMobileDTO mobileDTO, Document document, CancellationToken ct) {
        // NewSeat on this same instance is read after execution, so the command object must be
        // kept rather than rebuilt.
        var setOneselfControllerCommand = mobileDTO.FromMobileDTO<SetOneselfControllerDocumentCommand>(document);
        await DocumentService.ExecuteCommand(setOneselfControllerCommand);

        // The controllers step needs the seat created by the first command, so its SeatId is
        // overwritten here after execution.
        if (mobileDTO.SetControllersCommand is not null) {
            mobileDTO.SetControllersCommand.SeatId = setOneselfControllerCommand.NewSeat.Id;
            var setControllersCommand = mobileDTO.SetControllersCommand.FromMobileDTO<SetControllersDocumentCommand>(document);
            await DocumentService.ExecuteCommand(setControllersCommand);
        }
    }

    private SetControllersDocumentCommandMobileDTO GetSetControllers(SetOneselfControllerDocumentCommand parentCommand) {
        var document = parentCommand.Document;
        var profile = parentCommand.Profile;
        // Checks that the parent's delegation also allows setting controllers; otherwise no nested
        // step is offered.
        if (!parentCommand.CanPassDelegation<SetControllersDocumentCommand>()) return null;
        
        var command = new SetControllersDocumentCommand();
        // Carries the parent's delegation so the nested command acts under the same delegation.
        command.CommandDelegation = parentCommand.CommandDelegation;
        command.Document = document;
        command.Profile = profile;
        // Empty Id marks a seat not yet created; execution replaces it with the real seat id.
        command.Seat = new ImplementationControlSeat {
            Id = Guid.Empty,
            ImplementationTask = parentCommand.Task
        };
        return command.ToMobileDTO<SetControllersDocumentCommandMobileDTO>();
    }
}
