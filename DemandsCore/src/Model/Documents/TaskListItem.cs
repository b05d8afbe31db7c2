using Demands.Common;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Documents;

/// <summary>A task of the user within a document list row (an implementation slot or delegation seen from the search index).</summary>
public class TaskListItem
{
    /// <summary>Id of the slot or delegation.</summary>
    public Guid Id { get; set; }

    /// <summary>Id of the root implementation slot the task belongs to.</summary>
    public Guid RootId { get; set; }

    public DocumentListItem DocumentListItem { get; set; }

    public string Number { get; set; }

    public string Title { get; set; }

    public Appointment Responsible { get; set; }

    public DateTime? StartTime { get; set; }

    public DateTime? Deadline { get; set; }

    public DateTime? Predeadline { get; set; }

    public DateTime? TaskImplementedTime { get; set; }

    public ImplementationState ImplementationState { get; set; }

    public VerificationState? VerificationState { get; set; }

    /// <summary>Whether the verifier accepted the implementation of the task.</summary>
    public bool IsVerified() => VerificationState == Signatures.VerificationState.Verified;

    /// <summary>Whether the task was (or still is) not done by its deadline.</summary>
    public bool IsDeadlineExpired()
        => Deadline.HasValue && Deadline.Value.Date < (TaskImplementedTime ?? SystemTime.Now).Date;

    /// <summary>Whether the task is not done, its pre-deadline has come and its deadline has not passed.</summary>
    public bool IsPredeadlineExpired()
        => TaskImplementedTime == null && !IsDeadlineExpired()
           && (Predeadline ?? (Deadline.HasValue ? Document.CalculatePredeadline(Deadline.Value, StartTime ?? DateTime.MinValue) : null))
              is { } predeadline && predeadline.Date <= SystemTime.Today;
}
