using Demands.Core.Model.Organization;

namespace Demands.Core.Model.Signatures;

/// <summary>
/// An approval (signing) place on a document. The owner may delegate the decision to another
/// appointment (the last delegation's signer is then responsible) and may ask others to
/// pre-approve first.
/// </summary>
public class ApprovementSlot : SignatureSlot
{
    public ApprovementSlot()
    {
        Delegations = new List<ApprovementDelegation>();
        Preapprovement = new List<PreapprovementSlot>();
    }

    public ApprovementState ApprovementState { get; set; }

    /// <summary>When the slot was sent for approval.</summary>
    public DateTime? StartDate { get; set; }

    /// <summary>Place of the approver in the approval order; approvers without one come last.</summary>
    public int? Order { get; set; }

    /// <summary>The approver has to sign with a digital signature.</summary>
    public bool DigitalSignatureRequired { get; set; }

    public List<ApprovementDelegation> Delegations { get; set; }

    public List<PreapprovementSlot> Preapprovement { get; set; }

    public ApprovementDelegation GetLastDelegation() => Delegations.OrderBy(x => x.Date).LastOrDefault();

    /// <summary>Who has to decide now: the signer of the last delegation, or the owner.</summary>
    public Appointment GetResponsible() => GetLastDelegation()?.Signer ?? Owner;

    /// <summary>The owner and everyone the decision was delegated to.</summary>
    public override IEnumerable<Appointment> GetMembers() =>
        base.GetMembers().Concat(Delegations.Select(x => x.Signer)).Where(x => x != null).Distinct();

    /// <summary>
    /// Pre-approval progress of a member: for the one who decides the slot, the state of all its
    /// pre-approvals; for a pre-approver, the state of his own pre-approvals. Null when the member
    /// takes no part or nothing was sent for pre-approval.
    /// </summary>
    public PreapprovementProgress? GetPreapprovementProgress(Appointment member)
    {
        if (member == null)
            return null;
        var active = Preapprovement.Where(x => x.PreapprovementState is PreapprovementState.Pending or PreapprovementState.Approved or PreapprovementState.Rejected).ToList();
        var own = active.Where(x => x.Owner?.Id == member.Id).ToList();
        var considered = own.Any() ? own : (GetMembers().Any(x => x.Id == member.Id) ? active : new List<PreapprovementSlot>());
        if (!considered.Any())
            return null;
        var pending = considered.Any(x => x.PreapprovementState == PreapprovementState.Pending);
        var rejected = considered.Any(x => x.PreapprovementState == PreapprovementState.Rejected);
        var approved = considered.Any(x => x.PreapprovementState == PreapprovementState.Approved);
        if (pending)
            return rejected ? PreapprovementProgress.ApprovingAndRejected : approved ? PreapprovementProgress.ApprovingAndApproved : PreapprovementProgress.Approving;
        return rejected ? PreapprovementProgress.Rejected : PreapprovementProgress.Approved;
    }

    /// <summary>Pre-approvals that ended approved.</summary>
    public IEnumerable<PreapprovementSlot> ApprovedPreapprovement() => Preapprovement.Where(x => x.PreapprovementState == PreapprovementState.Approved);

    /// <summary>The implementation slot started from this approval (a receiver's work on an accepted document).</summary>
    public ImplementationSlot GetImplementation() => Document?.Implementation.FirstOrDefault(x => x.ParentSlot == this);

    public bool IsStarted() => ApprovementState != ApprovementState.None;

    public bool IsWaiting() => ApprovementState == ApprovementState.Waiting;

    public bool IsApproved() => ApprovementState == ApprovementState.Approved;
}
