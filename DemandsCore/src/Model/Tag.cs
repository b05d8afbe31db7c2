namespace Demands.Core.Model;

/// <summary>
/// A personal label on a document. Tags are stored apart from the document; HolderId says who
/// sees the tag (null: nobody in particular), HolderType what kind of id it is.
/// </summary>
public class Tag
{
    public Guid Id { get; set; } = Guid.NewGuid();
    public Guid DocumentId { get; set; }
    public string Text { get; set; }
    public Guid? HolderId { get; set; }
    public HolderType HolderType { get; set; }

    public override string ToString() => Text;
}
