namespace Demands.Core.Model;

/// <summary>
/// Status of a document for the user who looks at it (search token DocumentUserStatus). The values
/// are their places in this list, as the search customizer reads them (Discusted is 11); the
/// Outdated | OutdatedApproved the «Рассмотренные» tabs ask for is OutdatedApproved (36 | 37 = 37).
/// ExpiredDocuments, the overdue search an overdue notice links to, is Expired.
/// </summary>
public enum DocumentUserStatus : long
{
    AssignedToMe,
    AssignedToMyDelegated,
    WorkedOn,
    WorkedOnMyDelegated,
    WorkedOnUnassigned,
    AcquaintanceStarted,
    AcquaintanceFinished,
    PreapprovementStarted,
    PreapprovementFinished,
    Implemented,
    DeadlineExpired,
    Discusted,
    ClosedWithNoResult,
    WorkedOnMyControl,
    WorkedOnMyDrafts,
    WaitingOnMyEditing,
    Sent,
    Signed,
    WaitingOnOrganizationApprovement,
    WaitingOnResolve,
    WaitingOnAssignment,
    Registered,
    ControlStarted,
    ControlFinished,
    OnControl,
    ApprovementStarted,
    InOnAcquaintance,
    InOnImplementationControl,
    InImplementationControlFinished,
    Unregistered,
    UnderConsideration,
    InWork,
    InWorkDelegated,
    Expired,
    ExpiredDocuments = Expired,
    WillExpiredSoon = Expired + 2,
    Outdated,
    OutdatedApproved,
    UnreadDiscussion
}
