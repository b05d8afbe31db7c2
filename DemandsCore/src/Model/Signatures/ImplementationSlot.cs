using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;

namespace Demands.Core.Model.Signatures;

/// <summary>
/// One implementor's part of the work on a document: the owner takes it in work, may delegate it
/// further (delegations form a tree under the slot) and finally signs it as implemented or
/// refuses. A slot may belong to an implementation task and may be checked by a verification slot.
/// </summary>
public class ImplementationSlot : SignatureSlot
{
    public ImplementationSlot()
    {
        Delegations = new List<ImplementationDelegation>();
        PreviousSlots = new List<ImplementationSlot>();
    }

    public ImplementationState ImplementationState { get; set; }

    /// <summary>The task the slot works on; null for a slot outside any task.</summary>
    public ImplementationTask Task { get; set; }

    public DateTime? Deadline { get; set; }

    /// <summary>When the owner took the slot in work.</summary>
    public DateTime? StartDate { get; set; }

    /// <summary>A pending request to move the deadline, or the last decided one.</summary>
    public DeadlinePostponement DeadlinePostponement { get; set; }

    /// <summary>The slot is signed as implemented as soon as all its delegations are done.</summary>
    public bool AutoImplement { get; set; }

    /// <summary>The approval slot (e.g. the receiver's acceptance) the implementation came from.</summary>
    public ApprovementSlot ParentSlot { get; set; }

    /// <summary>Earlier slots of the same implementor that this slot replaces.</summary>
    public List<ImplementationSlot> PreviousSlots { get; set; }

    public List<ImplementationDelegation> Delegations { get; set; }

    /// <summary>Delegations given by the slot owner himself (no granter delegation).</summary>
    public IEnumerable<ImplementationDelegation> GetRootDelegations() => Delegations.Where(x => x.GranterDelegation == null);

    /// <summary>Delegations the appointment handed on (he is their granter).</summary>
    public IEnumerable<ImplementationDelegation> GetGrantedDelegations(Appointment appointment) =>
        appointment == null ? Enumerable.Empty<ImplementationDelegation>() : Delegations.Where(x => x.Granter != null && x.Granter.Id == appointment.Id);

    /// <summary>Delegations assigned directly to the appointment.</summary>
    public IEnumerable<ImplementationDelegation> GetDelegations(Appointment appointment) =>
        appointment == null ? Enumerable.Empty<ImplementationDelegation>() : Delegations.Where(x => x.Signer != null && x.Signer.Id == appointment.Id);

    /// <summary>The verification slot that checks this slot, if any.</summary>
    public VerificationSlot GetVerificationSlot() => Document?.Verification.FirstOrDefault(x => x.ImplementationSlot == this || x.ImplementationSlot?.Id == Id);

    /// <summary>The owner and the appointments the work was delegated to.</summary>
    public override IEnumerable<Appointment> GetMembers() =>
        base.GetMembers().Concat(Delegations.Select(x => x.Signer)).Where(x => x != null).Distinct();

    /// <summary>
    /// Delegations at the ends of the delegation tree: those nobody handed on further. With
    /// <paramref name="excludeRevoked"/>, cancelled delegations are left out, both as ends and as
    /// delegations that would hide their granter.
    /// </summary>
    public IEnumerable<ImplementationDelegation> GetEndResponsiblesDelegations(bool excludeRevoked = false)
    {
        var delegations = excludeRevoked
            ? Delegations.Where(x => x.GetCalculatedImplementationState() != ImplementationState.Revoked).ToList()
            : Delegations;
        return delegations.Where(d => !delegations.Any(x => x.GranterDelegation == d));
    }

    /// <summary>
    /// Implementation progress of a member: the owner's by the slot state, a delegate's by the
    /// states of his delegations. Null for a cancelled slot or a member taking no part.
    /// </summary>
    public ImplementationProgress? GetImplementationProgress(Appointment member)
    {
        if (member == null || ImplementationState == ImplementationState.Revoked)
            return null;
        IEnumerable<ImplementationState> states;
        if (Owner?.Id == member.Id)
            states = new[] { ImplementationState };
        else
            states = GetDelegations(member).Select(x => x.GetCalculatedImplementationState()).Where(x => x != ImplementationState.Revoked).ToList();
        var list = states.ToList();
        if (!list.Any())
            return null;
        var implemented = list.Contains(ImplementationState.Implemented);
        var refused = list.Contains(ImplementationState.Refused);
        if (list.Any(x => x == ImplementationState.Started))
            return ImplementationProgress.Implementation;
        if (list.Any(x => x is ImplementationState.NotStarted or ImplementationState.Pending))
            return implemented || refused ? ImplementationProgress.Implementation : ImplementationProgress.NotStarted;
        if (implemented && refused)
            return ImplementationProgress.ImpelementedAndRefused;
        return refused ? ImplementationProgress.Refused : ImplementationProgress.Implemented;
    }

    /// <summary>The slot is waiting to be taken in work or is in work.</summary>
    public bool IsPendingOrStarted() => ImplementationState is ImplementationState.NotStarted or ImplementationState.Pending or ImplementationState.Started;

    /// <summary>The slot has reached a final state: implemented, refused or cancelled.</summary>
    public bool IsFinished() => ImplementationState is ImplementationState.Implemented or ImplementationState.Refused or ImplementationState.Revoked;
}
