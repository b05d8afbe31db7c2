/*
 * Push message listing which messages in a document were read. ReadMessagesIds has no default and
 * may be null.
 */
using System;
using System.Collections.Generic;

namespace Demands.Application.View.DTO.Push;

public class MarkDiscussionMessagesAsReadMessageViewDTO : PushMessageViewDTO
{
    public List<Guid> ReadMessagesIds { get; set; }

    public Guid DocumentId { get; set; }
}
