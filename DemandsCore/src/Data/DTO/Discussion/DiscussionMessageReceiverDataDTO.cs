using Demands.Core.Model.Discussion;

namespace Demands.Core.Data.DTO.Discussion;

public class DiscussionMessageReceiverDataDTO : EntityDataDTO
{
    public DiscussionMessageReceiverType Type { get; set; }
    /// <summary>Empty when the message goes to the whole document.</summary>
    public Guid? ReceiverId { get; set; }
}
