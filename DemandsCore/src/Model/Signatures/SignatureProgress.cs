namespace Demands.Core.Model.Signatures;

// How far a member of a document's slots has got, as indexed for document lists and searches.
// The extra names are aliases used by different callers for the same value.

/// <summary>Acquaintance progress of a member.</summary>
public enum AcquaintanceProgress
{
    None = 0,
    /// <summary>Sent for acquaintance, not acquainted yet.</summary>
    InProgress = 1,
    Started = InProgress,
    In = InProgress,
    /// <summary>Acquainted.</summary>
    Completed = 2,
    Finished = Completed,
    Finish = Completed
}

/// <summary>Pre-approval progress of a member (the approver who asked, or a pre-approver).</summary>
public enum PreapprovementProgress
{
    None = 0,
    /// <summary>Pre-approvals are pending, none decided yet.</summary>
    Approving = 1,
    Ongoing = Approving,
    Planned = Approving,
    /// <summary>Some pending, some already pre-approved.</summary>
    ApprovingAndApproved = 2,
    ApprovedOngoing = ApprovingAndApproved,
    Reviewed = ApprovingAndApproved,
    /// <summary>Some pending, some already pre-rejected.</summary>
    ApprovingAndRejected = 3,
    RejectedOngoing = ApprovingAndRejected,
    On = ApprovingAndRejected,
    /// <summary>All decided, none pre-rejected.</summary>
    Approved = 4,
    Accepted = Approved,
    Passed = Approved,
    /// <summary>All decided, at least one pre-rejected.</summary>
    Rejected = 5,
    Failed = Rejected
}

/// <summary>Implementation progress of a member (owner or delegate of implementation slots).</summary>
public enum ImplementationProgress
{
    NotStarted = 0,
    /// <summary>In work.</summary>
    Implementation = 1,
    Ongoing = Implementation,
    Implemented = 2,
    Refused = 3,
    /// <summary>Part implemented, part refused.</summary>
    ImpelementedAndRefused = 4,
    ImplementedRefused = ImpelementedAndRefused
}
