namespace Demands.DTO.DocumentDetails;

/// <summary>
/// A remark (scratch) made on an attachment.
/// </summary>
public class ScratchApiDTO : ApiDTO
{
    public Guid? AttachmentId { get; set; }
}
