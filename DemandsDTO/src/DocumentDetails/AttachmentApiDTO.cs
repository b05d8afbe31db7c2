namespace Demands.DTO.DocumentDetails;

/// <summary>
/// A file of a document. The client may send the name and extension instead of the file name.
/// </summary>
public class AttachmentApiDTO : ApiDTO
{
    public Guid Id { get; set; }

    public string FileName { get; set; }

    /// <summary>The file name without its extension.</summary>
    public string Name { get; set; }

    /// <summary>With its leading dot.</summary>
    public string Extension { get; set; }

    public long FileSize { get; set; }
}
