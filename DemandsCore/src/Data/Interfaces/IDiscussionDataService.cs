using Demands.Core.Data.DTO.Discussion;

namespace Demands.Core.Data.Interfaces;

public interface IDiscussionDataService
{
    /// <summary>The messages with these ids, newest first, with receivers, quote and readouts.</summary>
    Task<List<DiscussionMessageDataDTO>> Get(IEnumerable<Guid> messagesIds);
    /// <summary>The message without receivers, quote or readouts; null when not found.</summary>
    Task<DiscussionMessageDataDTO> Get(Guid messageId);
}
