using Demands.Common;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services.Profiles;

namespace Demands.Services.Actions;

/// <summary>
/// The steps of a document's way shared by the actions: approval runs in two rounds (the author's
/// side: the inner chief and outer approvers; then the receivers), a receiver who approves gets
/// the document for implementation, and the document ends when all its slots are done.
/// </summary>
public static class DocumentWorkflow
{
    /// <summary>Whether the profile's context grants the permission.</summary>
    public static bool HasPermission(Profile profile, ProfilePermission permission) =>
        profile != null && ProfileContexts.For(profile).HasPermission(permission);

    /// <summary>The author, or someone working on the author's post (a substitute, an assistant).</summary>
    public static bool IsAuthor(Document document, Profile profile) =>
        profile?.Appointment != null && document.AuthorProfile?.Appointment == profile.Appointment;

    public static bool IsDraftOrEditing(Document document) =>
        document.State is DocumentState.Draft or DocumentState.New or DocumentState.Editing;

    /// <summary>The appointment that decides the approval slot now: the last delegate, or the owner.</summary>
    public static bool IsResponsible(ApprovementSlot slot, Profile profile) =>
        profile?.Appointment != null && slot.GetResponsible() == profile.Appointment;

    /// <summary>
    /// Starts the next round of approval: the author's side first, the receivers once the author's
    /// side has approved. Returns the slots started now.
    /// </summary>
    public static List<ApprovementSlot> StartNextApprovementSlots(Document document)
    {
        var now = SystemTime.Now;
        var authorSide = document.Approvement.Where(x => x.Purpose != Document.ApprovementPurposes.ReceiverApproving).ToList();
        var round = authorSide.All(x => x.IsApproved())
            ? document.GetReceiverApprovementSlots().ToList()
            : authorSide;

        var started = round.Where(x => x.ApprovementState == ApprovementState.None).ToList();
        foreach (var slot in started)
        {
            slot.ApprovementState = ApprovementState.Waiting;
            slot.StartDate = now;
        }
        return started;
    }

    /// <summary>A receiver who approved implements: his implementation slot starts (pending).</summary>
    public static ImplementationSlot StartImplementation(Document document, ApprovementSlot receiverSlot)
    {
        if (!document.Type.AllowImplementation || receiverSlot.Purpose != Document.ApprovementPurposes.ReceiverApproving)
            return null;
        var slot = receiverSlot.GetImplementation();
        if (slot == null)
        {
            slot = document.AddImplementationSlot(receiverSlot);
            slot.ParentSlot = receiverSlot;
        }
        if (slot.ImplementationState == ImplementationState.NotStarted)
        {
            slot.ImplementationState = ImplementationState.Pending;
            slot.StartDate = SystemTime.Now;
            slot.Deadline ??= document.Deadline;
            if (document.Type.AutoImplementBehavior == Core.Model.DocumentTypes.AutoImplementBehavior.Always)
                slot.AutoImplement = true;
        }
        return slot;
    }

    /// <summary>
    /// Moves the document to its next state after a slot changed: approving until every slot is
    /// approved, then implementing until every implementation slot is finished.
    /// </summary>
    public static void UpdateState(Document document)
    {
        if (document.State is DocumentState.Rejected or DocumentState.Revoked or DocumentState.Deleted)
            return;

        if (document.Approvement.Any(x => !x.IsApproved()))
        {
            document.State = DocumentState.Approving;
            return;
        }

        if (document.Implementation.Any(x => x.IsPendingOrStarted()))
        {
            document.State = DocumentState.Implementing;
            return;
        }

        document.State = document.Implementation.Any() ? DocumentState.Implemented : DocumentState.Approved;
    }

    /// <summary>The signature of the profile, with the procuration he acts by when there is one.</summary>
    /// <summary>Hands the decision on a waiting approvement slot to another signer.</summary>
    public static ApprovementDelegation Delegate(ApprovementSlot slot, Appointment granter, Appointment signer, string comment)
    {
        var delegation = new ApprovementDelegation
        {
            Id = Guid.NewGuid(),
            Slot = slot,
            Granter = granter,
            Signer = signer,
            Date = SystemTime.Now,
            Comment = comment
        };
        slot.Delegations.Add(delegation);
        return delegation;
    }

    public static Signature Sign(Profile profile, string comment, Procuration procuration = null)
    {
        var signature = profile.GetSignature(comment);
        signature.Procuration = procuration;
        return signature;
    }
}
