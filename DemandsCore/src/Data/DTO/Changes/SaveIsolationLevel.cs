namespace Demands.Core.Data.DTO.Changes;

/// <summary>
/// Isolation level asked for when the queued changes are saved.
/// </summary>
public enum SaveIsolationLevel
{
    /// <summary>The storage default, read committed.</summary>
    Default,
    ReadUncommitted,
    ReadCommitted,
    /// <summary>Read committed, for callers that may run the transaction again when it fails.</summary>
    ReadCommittedRetryable,
    RepeatableRead,
    Snapshot,
    Serializable
}
