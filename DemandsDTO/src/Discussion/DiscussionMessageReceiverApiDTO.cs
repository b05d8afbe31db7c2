using Demands.Core.Model.Discussion;

namespace Demands.DTO.Discussion;

/// <summary>
/// Addressee of a message: an employee, an org unit (ReceiverId) or everyone.
/// </summary>
public class DiscussionMessageReceiverApiDTO : ApiDTO
{
    public DiscussionMessageReceiverType Type { get; set; }

    public Guid? ReceiverId { get; set; }
}
