using Demands.DTO.DocumentDetails;

namespace Demands.DTO.Signatures;

/// <summary>
/// A task of a document to implement.
/// </summary>
public class ImplementationTaskApiDTO : ApiDTO
{
    public Guid Id { get; set; }

    public string Number { get; set; }

    public string Title { get; set; }

    public string Text { get; set; }

    public DateTime? Deadline { get; set; }

    public List<AttachmentApiDTO> Attachments { get; set; } = new();
}
