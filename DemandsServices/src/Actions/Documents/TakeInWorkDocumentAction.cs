/*
 * Moves the caller's pending implementation slot to started. GetSlots is the one filter used by
 * CanExecute, FillBlank and Validate, so the command's slot must still be pending and owned by the
 * caller when the command runs. The document state is recomputed afterwards.
 */
using Demands.Common;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Services.Actions.Documents;

/// <summary>The owner of a pending implementation slot takes the work on.</summary>
public class TakeInWorkDocumentAction : DocumentAction<TakeInWorkDocumentCommand>
{
    public override bool CanExecute(Document document, Profile profile) =>
        GetSlots(document, profile).Any();

    /// <summary>
    /// When the caller owns several pending slots, the first one is proposed.
    /// </summary>
    protected override void FillBlank(TakeInWorkDocumentCommand command) =>
        command.Slot = GetSlots(command.Document, command.Profile).FirstOrDefault();

    protected override void Validate(TakeInWorkDocumentCommand command) =>
        Require(command.Slot != null && GetSlots(command.Document, command.Profile).Contains(command.Slot), "Исполнение недоступно");

    protected override void Execute(TakeInWorkDocumentCommand command)
    {
        command.Slot.ImplementationState = ImplementationState.Started;
        // An existing start date is kept; only a missing one is set to now.
        command.Slot.StartDate ??= SystemTime.Now;
        DocumentWorkflow.UpdateState(command.Document);
    }

    private static IEnumerable<ImplementationSlot> GetSlots(Document document, Profile profile) =>
        document.Implementation.Where(x => x.ImplementationState == ImplementationState.Pending
                                           && profile?.Appointment != null && x.Owner == profile.Appointment);
}
