using Demands.Core.Model;

namespace Demands.Core.Data.DTO;

/// <summary>
/// One access event on a document by a profile; the attachment fields are set for attachment events only.
/// </summary>
public class DocumentAccessHistoryItemDataDTO : EntityDataDTO
{
    public ProfileDataDTO Profile { get; set; }
    public DocumentAccessEvent Event { get; set; }
    public DateTime Time { get; set; }
    public Guid? AttachmentId { get; set; }
    public string AttachmentName { get; set; }
}
