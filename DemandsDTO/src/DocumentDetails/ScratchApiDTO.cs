namespace Demands.DTO.DocumentDetails;

/// <summary>
/// A remark (scratch) made on an attachment.
/// </summary>
public class ScratchApiDTO : ApiDTO
{
    public Guid Id { get; set; }

    public Guid? AttachmentId { get; set; }
}
