/*
 * A text tag on a document, optionally tied to a holder of the given HolderType.
 */
using Demands.Core.Model;

namespace Demands.Core.Data.DTO;

public class TagDataDTO : EntityDataDTO
{
    public string Text { get; set; }
    public Guid? HolderId { get; set; }
    public HolderType HolderType { get; set; }
    public Guid DocumentId { get; set; }
}
