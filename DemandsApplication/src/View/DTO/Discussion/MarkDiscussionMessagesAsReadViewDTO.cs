/*
 * Request naming the message ids to mark as read within one document.
 */
using Demands.Application.View.DTO.Push;
using System;
using System.Collections.Generic;

namespace Demands.Application.View.DTO.Discussion;

public class MarkDiscussionMessagesAsReadViewDTO
{
    public List<Guid> MessagesIds { get; set; }

    public Guid DocumentId { get; set; }

    /// <summary>
    /// Initialises MessagesIds to an empty list, so callers can add ids without a null check.
    /// </summary>
    public MarkDiscussionMessagesAsReadViewDTO()
    {
        MessagesIds = new List<Guid>();
    }
}
