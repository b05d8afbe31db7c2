/*
 * Prepares and executes the mobile form of a document accept command, together with optional
 * follow-up commands. FillDraft fills the outgoing DTO with nested take-in-work, set-responsibles
 * and add-to-control commands. Each is built only when the profile's permissions, the document
 * type and the signature slot allow it, and otherwise stays null. On return, ExecuteAsync rebuilds
 * the accept command from the DTO and runs it first. It then runs, in a fixed order, each
 * follow-up the client left non-null: take in work, set responsibles, add to control.
 */
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Mobile.DTO.Command.Document;
using Demands.Services;
using Demands.Services.Actions.Documents;
using Demands.Services.Extensions;
using Demands.Services.Profiles;

namespace Demands.Application.Mobile.CommandHandlers.Documents;

public abstract class AcceptDocumentCommandMobileHandler<TAcceptCommandMobileDTO, TDocument>
    : DocumentCommandMobileHandler<AcceptDocumentCommand, TAcceptCommandMobileDTO, TDocument>
    where TAcceptCommandMobileDTO: AcceptDocumentCommandMobileDTO, new()
    where TDocument: Document
{
    protected AcceptDocumentCommandMobileHandler(IUserService userService, IDocumentService documentService)
        : base(userService, documentService)
    {
    }

    protected override void FillDraft(
        TAcceptCommandMobileDTO draft,
        AcceptDocumentCommand command)
    {
        // The null-conditional leaves this property null when no nested add-to-control command is
        // created, so the client sees no such option.
        draft.AddToControlCommand = command.CreateNestedCommand<AddToControlDocumentCommand>()
            ?.ToMobileDTO();
        draft.TakeInWorkCommand = GetTakeInWork(command);
        draft.SetResponsiblesCommand = GetSetResponsibles(command);
        // Only a receiver-approving slot gets the accept label; every other slot purpose gets the
        // sign label.
        draft.CommandTitle = command.Slot.Purpose == SignatureSlot.Purposes.ReceiverApproving
            ? "Принять"
            : "Подписать";
    }

    /// <summary>
    /// Sealed so subclasses customise the overload that receives the rebuilt command instead; the
    /// cancellation token is not passed on to it.
    /// </summary>
    protected sealed override async Task ExecuteAsync(
        TAcceptCommandMobileDTO mobileDTO,
        TDocument document,
        CancellationToken ct)
    {
        var command = mobileDTO.FromMobileDTO<AcceptDocumentCommand>(document);

        await ExecuteAsync(mobileDTO, command, document);
    }

    protected virtual async Task ExecuteAsync(
        TAcceptCommandMobileDTO mobileDTO,
        AcceptDocumentCommand command,
        TDocument document)
    {
        // The accept runs first; if it throws, the exception propagates and none of the follow-ups
        // below are executed.
        await DocumentService.ExecuteCommand(command);

        if (mobileDTO.TakeInWorkCommand is not null)
        {
            var c = mobileDTO.TakeInWorkCommand.FromMobileDTO(document);

            await DocumentService.ExecuteCommand(c);
        }

        if (mobileDTO.SetResponsiblesCommand is not null)
        {
            var c = mobileDTO.SetResponsiblesCommand.FromMobileDTO<SetResponsiblesDocumentCommand>(document);

            // The delegation is not taken from the client DTO but set here. It is the first
            // delegation of the implementation slot for the accepting profile's appointment, or
            // null when there is none.
            c.GranterDelegation = command.Slot.GetImplementation().GetDelegations(command.Profile.Appointment)
                .FirstOrDefault();

            await DocumentService.ExecuteCommand(c);
        }

        if (mobileDTO.AddToControlCommand is not null)
        {
            var c = mobileDTO.AddToControlCommand.FromMobileDTO(document);

            await DocumentService.ExecuteCommand(c);
        }
    }

    /// <summary>
    /// Each check returns null as soon as it fails, so a DTO is produced only when every condition
    /// holds.
    /// </summary>
    private TakeInWorkDocumentCommandMobileDTO? GetTakeInWork(AcceptDocumentCommand acceptCommand)
    {
        var document = acceptCommand.Document;
        var profile = acceptCommand.Profile;
        var ctx = ProfileContexts.For(profile);

        var action = DocumentService.GetActionFor<TakeInWorkDocumentCommand>(document, profile);

        if (action is null)
            return null;

        if (!ctx.Permissions.Contains(ProfilePermission.TakeInWorkDocument))
            return null;

        if (!document.Type.AllowImplementation)
            return null;

        // Take-in-work is offered only when a single receiver-approving step has started; with
        // several receivers this returns null.
        if (document.StartedApprovement().Count(x => x.Purpose == "ReceiverApproving") > 1)
            return null;

        if (acceptCommand.Slot.Purpose != "ReceiverApproving")
            return null;

        // The accept command's delegation is copied onto the blank command below, so this check
        // decides whether that copy is permitted for take-in-work.
        if (!acceptCommand.CanPassDelegation<TakeInWorkDocumentCommand>())
            return null;

        var implementationSlot = acceptCommand.Slot.GetImplementation();

        if (implementationSlot is null)
            return null;

        var blankCommand = new TakeInWorkDocumentCommand
        {
            CommandDelegation = acceptCommand.CommandDelegation,
            Document = document,
            Profile = profile,
            Slot = implementationSlot
        };

        return blankCommand.ToMobileDTO();
    }

    private SetResponsiblesDocumentCommandMobileDTO? GetSetResponsibles(AcceptDocumentCommand acceptCommand)
    {
        var document = acceptCommand.Document;
        var profile = acceptCommand.Profile;
        var ctx = ProfileContexts.For(profile);

        if (!ctx.Permissions.Contains(ProfilePermission.SetResponsibles))
            return null;

        if (!document.Type.AllowImplementation)
            return null;

        // Unlike take-in-work, any number of started steps is accepted here as long as all are
        // receiver-approving; All is also true when no approvement has started.
        if (!document.StartedApprovement().All(x => x.Purpose == "ReceiverApproving"))
            return null;

        if (acceptCommand.Slot.Purpose != "ReceiverApproving")
            return null;

        // The action must be an ISetResponsiblesDocumentAction because its FillBlank is needed
        // below to prefill the command.
        if (DocumentService.GetActionFor<SetResponsiblesDocumentCommand>(document, profile)
                is not ISetResponsiblesDocumentAction action)
            return null;

        if (!acceptCommand.CanPassDelegation<SetResponsiblesDocumentCommand>())
            return null;

        var implementationSlot = acceptCommand.Slot.GetImplementation();

        if (implementationSlot is null)
            return null;

        var blankCommand = new SetResponsiblesDocumentCommand
        {
            CommandDelegation = acceptCommand.CommandDelegation,
            Document = document,
            Profile = profile,
            Slot = acceptCommand.Slot.GetImplementation(),
            AutoImplement = true
        };

        // The action fills the blank against the implementation slot before it is converted, so
        // the client receives pre-populated responsibles.
        action.FillBlank(blankCommand, implementationSlot);

        return blankCommand.ToMobileDTO();
    }
}
