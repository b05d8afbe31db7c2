namespace Demands.Core.Model;

/// <summary>
/// A stored link between two documents, e.g. an answer (target) to a request (source). Links of
/// one chain share <see cref="ChainId"/>.
/// </summary>
public class DocumentRelation
{
    public Guid Id { get; set; } = Guid.NewGuid();

    public DocumentInfo Source { get; set; }

    public DocumentInfo Target { get; set; }

    public DocumentRelationType Type { get; set; }

    public Guid ChainId { get; set; }
}
