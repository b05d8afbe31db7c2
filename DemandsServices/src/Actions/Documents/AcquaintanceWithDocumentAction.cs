/*
 * Lets the owner of a waiting acquaintance slot confirm he has read the document, by signing the
 * slot. GetSlots matches waiting slots to the profile's appointment, and it backs the CanExecute
 * check, the blank and validation alike.
 */
using Demands.Common;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Services.Actions.Documents;

/// <summary>The one a document was sent to for acquaintance confirms he has read it.</summary>
public class AcquaintanceWithDocumentAction : DocumentAction<AcquaintanceWithDocumentCommand>
{
    public override bool CanExecute(Document document, Profile profile) => GetSlots(document, profile).Any();

    protected override void FillBlank(AcquaintanceWithDocumentCommand command) =>
        command.Slot = GetSlots(command.Document, command.Profile).FirstOrDefault();

    /// <summary>
    /// The slot must still be one of the profile's waiting ones. A profile with no appointment has
    /// none.
    /// </summary>
    protected override void Validate(AcquaintanceWithDocumentCommand command) =>
        Require(command.Slot != null && GetSlots(command.Document, command.Profile).Contains(command.Slot), "Ознакомление недоступно");

    /// <summary>
    /// Acquaintance does not touch approval or implementation slots, so the document state is left
    /// as it is.
    /// </summary>
    protected override void Execute(AcquaintanceWithDocumentCommand command)
    {
        command.Slot.AcquaintanceState = AcquaintanceState.Acquainted;
        command.Slot.Signature = DocumentWorkflow.Sign(command.Profile, command.Comment);
    }

    private static IEnumerable<AcquaintanceSlot> GetSlots(Document document, Profile profile) =>
        document.Acquaintance.Where(x => x.AcquaintanceState == AcquaintanceState.Waiting
                                         && profile?.Appointment != null && x.Owner == profile.Appointment);
}
