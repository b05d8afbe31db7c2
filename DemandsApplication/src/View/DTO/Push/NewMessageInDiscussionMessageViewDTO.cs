/*
 * Push message announcing a new discussion message in a document. It includes an optional profile
 * history item id.
 */
using System;
using Demands.Application.View.DTO.Discussion;

namespace Demands.Application.View.DTO.Push;

public class NewMessageInDiscussionMessageViewDTO : PushMessageViewDTO
{
    public Guid? ProfileHistoryItemId { get; set; }

    public Guid DocumentId { get; set; }

    public DiscussionMessageViewDTO Message { get; set; }
}
