namespace Demands.Core.Model.Documents;

/// <summary>A link from another document (the source) to the document that holds this info.</summary>
public class DocumentRelationInfo
{
    public Guid Id { get; set; } = Guid.NewGuid();

    public DocumentInfo Source { get; set; }

    public DocumentRelationType Type { get; set; }
}
