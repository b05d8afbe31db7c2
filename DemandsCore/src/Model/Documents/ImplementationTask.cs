namespace Demands.Core.Model.Documents;

/// <summary>
/// A task of a document: what must be done by when. Implementation slots and delegations point to
/// the task they work on; several of them may share one task. Tasks are equal when their ids are.
/// </summary>
public class ImplementationTask : Entity
{
    public ImplementationTask()
    {
        Id = Guid.NewGuid();
    }

    /// <summary>Number of the task within the document (e.g. a paragraph number of an order).</summary>
    public string Number { get; set; }

    public string Title { get; set; }

    public string Text { get; set; }

    public DateTime? Deadline { get; set; }

    public List<Attachment> Attachments { get; set; } = new();

    public override string ToString() => string.IsNullOrEmpty(Number) ? Title : $"{Number}. {Title}";
}
