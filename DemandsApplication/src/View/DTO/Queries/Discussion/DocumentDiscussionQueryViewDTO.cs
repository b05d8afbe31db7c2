/*
 * Document query for a discussion panel: whether sending is allowed, the nested search query for
 * loading messages, and the default receivers. The receivers list starts empty.
 */
using Demands.Application.View.DTO.Discussion;
using System.Collections.Generic;

namespace Demands.Application.View.DTO.Queries.Discussion;

public class DocumentDiscussionQueryViewDTO : DocumentQueryViewDTO
{
    public bool CanSendMessages { get; set; }

    public SearchDiscussionQueryViewDTO SearchDiscussionQuery { get; set; }

    public List<DiscussionMessageReceiverViewDTO> DefaultMessageReceivers { get; set; } = [];
}
