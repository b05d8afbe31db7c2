namespace Demands.Core.Model.Signatures;

// The states of the different slots. Callers in different parts of the program name the same
// state differently; the extra names are aliases of one value, so a state means one thing
// whatever name the caller uses.

/// <summary>State of an approval (signing) slot.</summary>
public enum ApprovementState
{
    /// <summary>Not sent for approval yet.</summary>
    None = 0,
    /// <summary>Sent, waiting for the owner's decision.</summary>
    Waiting = 1,
    /// <summary>Signed by the owner.</summary>
    Approved = 2,
    Signed = Approved,
    /// <summary>The owner rejected the document.</summary>
    Rejected = 3,
    /// <summary>The owner refused to consider the document.</summary>
    Refused = 4,
    /// <summary>The approval request was revoked by the sender.</summary>
    Revoked = 5
}

/// <summary>
/// State of a pre-approval slot inside an approval slot. The mobile converter casts it to the mobile
/// ApprovementState by number, so Approved and Rejected keep the mobile numbers (3 is the mobile
/// Refused, which a pre-approval does not have).
/// </summary>
public enum PreapprovementState
{
    None = 0,
    /// <summary>Sent, waiting for the owner's decision.</summary>
    Pending = 1,
    Waiting = Pending,
    /// <summary>Pre-approved by the owner.</summary>
    Approved = 2,
    Signed = Approved,
    /// <summary>Pre-rejected by the owner.</summary>
    Rejected = 4,
    /// <summary>Revoked by the approver who sent it.</summary>
    Revoked = 5
}

/// <summary>State of an acquaintance slot.</summary>
public enum AcquaintanceState
{
    /// <summary>Sent for acquaintance, not read yet.</summary>
    Waiting = 0,
    None = Waiting,
    /// <summary>The owner has acquainted himself with the document.</summary>
    Acquainted = 1,
    /// <summary>The acquaintance was revoked by the sender.</summary>
    Revoked = 2
}

/// <summary>State of a verification slot (the check of an implementation).</summary>
public enum VerificationState
{
    None = 0,
    /// <summary>The implementation is not finished yet, so there is nothing to verify.</summary>
    Waiting = 1,
    /// <summary>The implementation is finished and waits for the verifier.</summary>
    OnVerification = 2,
    /// <summary>The verifier accepted the implementation.</summary>
    Verified = 3,
    /// <summary>The verifier returned the implementation to work.</summary>
    Returned = 4
}

/// <summary>State of an empowerment (power to act) slot.</summary>
public enum EmpowermentState
{
    Waiting = 0,
    Signed = 1,
    Rejected = 2,
    Revoked = 3
}

/// <summary>
/// State of an implementation slot or of a delegation inside it. The first name of each value is
/// the one the mobile API uses too (it parses this enum's names), so <c>ToString()</c> gives it.
/// </summary>
public enum ImplementationState
{
    /// <summary>Not assigned yet (a new slot or delegation).</summary>
    NotStarted = 0,
    None = NotStarted,
    Null = NotStarted,
    New = NotStarted,
    /// <summary>Assigned, waiting for the owner to take it in work.</summary>
    Pending = 1,
    Waiting = Pending,
    OnOwner = Pending,
    Approval = Pending,
    Wait = Pending,
    /// <summary>Taken in work (by the owner, or delegated further).</summary>
    Started = 2,
    Performing = Started,
    OnDelegater = Started,
    Executing = Started,
    In_progress = Started,
    /// <summary>Implemented: the owner signed the slot.</summary>
    Implemented = 3,
    Signed = Implemented,
    Executed = Implemented,
    Finished = Implemented,
    Completed = Implemented,
    Performered = Implemented,
    /// <summary>The owner refused to implement.</summary>
    Refused = 4,
    Rejected = Refused,
    Denied = Refused,
    Failure = Refused,
    RefusedToImplement = Refused,
    /// <summary>The implementation was cancelled (the slot was revoked).</summary>
    Revoked = 5,
    Canceled = Revoked,
    Cancelled = Revoked,
    // The states below are given to implementation tasks in task lists, after verification.
    /// <summary>The verifier found the task implemented well.</summary>
    WellImplemented = 6,
    /// <summary>The verifier accepted a justified non-implementation.</summary>
    SubstantiatedNonCompliance = 7,
    /// <summary>The task is not shown in task lists.</summary>
    Hidden = 8
}

/// <summary>State of a request to postpone an implementation deadline.</summary>
public enum DeadlinePostponementState
{
    /// <summary>Being written by the implementor, not sent yet.</summary>
    Draft = 0,
    /// <summary>Sent to the decision maker.</summary>
    Proposed = 1,
    Approving = Proposed,
    /// <summary>Accepted: the deadline was moved.</summary>
    Accepted = 2,
    Approved = Accepted,
    /// <summary>Rejected by the decision maker.</summary>
    Rejected = 3
}
