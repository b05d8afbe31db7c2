namespace Demands.Core.Data.DTO.Changes;

/// <summary>
/// Priority of a background job; it picks the queue the job goes to.
/// </summary>
public enum JobPriority
{
    Low,
    Normal,
    Medium,
    High,
    /// <summary>The same as <see cref="Normal"/>.</summary>
    NORMAL = Normal
}
