/*
 * One scratch: an attachment with the ScratchTarget it applies to.
 */
using Demands.Core.Model;

namespace Demands.Core.Data.DTO;

public class ScratchDataDTO : EntityDataDTO
{
    public ScratchTarget Target { get; set; }
    public AttachmentDataDTO Attachment { get; set; }
}
