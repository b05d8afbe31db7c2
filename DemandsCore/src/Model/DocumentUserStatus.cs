namespace Demands.Core.Model;

/// <summary>
/// Status of a document for the user who looks at it (search token DocumentUserStatus). Each value is
/// its own bit, so a query can ask for several statuses at once (Outdated | OutdatedApproved).
/// </summary>
[Flags]
public enum DocumentUserStatus : long
{
    None = 0,
    AssignedToMe = 1L << 0,
    AssignedToMyDelegated = 1L << 1,
    WorkedOn = 1L << 2,
    WorkedOnMyDelegated = 1L << 3,
    WorkedOnUnassigned = 1L << 4,
    AcquaintanceStarted = 1L << 5,
    AcquaintanceFinished = 1L << 6,
    PreapprovementStarted = 1L << 7,
    PreapprovementFinished = 1L << 8,
    Implemented = 1L << 9,
    DeadlineExpired = 1L << 10,
    Discusted = 1L << 11,
    ClosedWithNoResult = 1L << 12,
    WorkedOnMyControl = 1L << 13,
    WorkedOnMyDrafts = 1L << 14,
    WaitingOnMyEditing = 1L << 15,
    Sent = 1L << 16,
    Signed = 1L << 17,
    WaitingOnOrganizationApprovement = 1L << 18,
    WaitingOnResolve = 1L << 19,
    WaitingOnAssignment = 1L << 20,
    Registered = 1L << 21,
    ControlStarted = 1L << 22,
    ControlFinished = 1L << 23,
    OnControl = 1L << 24,
    ApprovementStarted = 1L << 25,
    InOnAcquaintance = 1L << 26,
    InOnImplementationControl = 1L << 27,
    InImplementationControlFinished = 1L << 28,
    Unregistered = 1L << 29,
    UnderConsideration = 1L << 30,
    InWork = 1L << 31,
    InWorkDelegated = 1L << 32,
    Expired = 1L << 33,
    ExpiredDocuments = 1L << 34,
    WillExpiredSoon = 1L << 35,
    Outdated = 1L << 36,
    OutdatedApproved = 1L << 37,
    UnreadDiscussion = 1L << 38
}
