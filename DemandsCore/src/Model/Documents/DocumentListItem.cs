using Demands.Common;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Search;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Documents;

/// <summary>
/// A row of a document list, built from the search index (not from the document itself): the
/// document's values and, for the user looking at the list, his own state, progress and tasks.
/// </summary>
public class DocumentListItem
{
    public Guid Id { get; set; }

    public string Number { get; set; }

    public string Title { get; set; }

    public string Subtitle { get; set; }

    public DocumentType Type { get; set; }

    public string DocumentTypeHint { get; set; }

    public Employee Author { get; set; }

    public DateTime CreateDate { get; set; }

    /// <summary>The earliest deadline concerning the user.</summary>
    public DateTime? Deadline { get; set; }

    public DocumentState State { get; set; }

    /// <summary>The document's state as the user sees it (e.g. approved by him while still approving as a whole).</summary>
    public DocumentState? LocalState { get; set; }

    public SecurityClassification SecurityClassification { get; set; }

    public int AttachmentsCount { get; set; }

    public int DiscussionMessagesCount { get; set; }

    public int UnreadDiscussionMessagesCount { get; set; }

    public AcquaintanceProgress? AcquaintanceProgress { get; set; }

    public PreapprovementProgress? PreapprovementProgress { get; set; }

    public ImplementationProgress? ImplementationProgress { get; set; }

    public EmpowermentProgress? CoordinationProgress { get; set; }

    public DeadlinePostponementState? DeadlinePostponement { get; set; }

    /// <summary>Value the list is sorted by.</summary>
    public long SortOrder { get; set; }

    /// <summary>Values of the search tokens the list asked for, by token name.</summary>
    public Dictionary<string, IReadOnlyCollection<TokenEntry>> SearchTokenEntries { get; set; } = new();

    /// <summary>The user's tasks in the document (lists of tasks only).</summary>
    public IReadOnlyCollection<TaskListItem> Tasks { get; set; } = Array.Empty<TaskListItem>();

    /// <summary>Whether the deadline has passed while the document is still in work.</summary>
    public bool IsDeadlineExpired()
        => Deadline.HasValue && IsInWork() && Deadline.Value.Date < SystemTime.Today;

    /// <summary>Whether the deadline is near (the pre-deadline has come) but has not passed yet.</summary>
    public bool IsPredeadlineExpired()
        => Deadline.HasValue && IsInWork() && !IsDeadlineExpired()
           && Document.CalculatePredeadline(Deadline.Value, CreateDate).Date <= SystemTime.Today;

    private bool IsInWork()
        => (LocalState ?? State) is not (DocumentState.Implemented or DocumentState.RefusedToImplement
            or DocumentState.Revoked or DocumentState.Deleted or DocumentState.Closed or DocumentState.Completed
            or DocumentState.Finished or DocumentState.Archived or DocumentState.Cancelled);
}
