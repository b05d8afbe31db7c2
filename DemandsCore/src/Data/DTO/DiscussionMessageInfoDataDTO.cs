using Demands.Core.Data.DTO.Discussion;

namespace Demands.Core.Data.DTO;

/// <summary>
/// The short form of a discussion message kept with the document details: sender, receivers, readers.
/// </summary>
public class DiscussionMessageInfoDataDTO : EntityDataDTO
{
    public ProfileDataDTO SenderProfile { get; set; }
    public int AttachmentsCount { get; set; }
    public List<DiscussionMessageReceiverDataDTO> Receivers { get; set; } = new();
    public List<Guid> ReadersEmployeesIds { get; set; } = new();
}
