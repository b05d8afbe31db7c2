/*
 * Groups a discussion search result with the command and query descriptors the client needs to
 * send messages, change notification settings, load more messages, mark messages as read and count
 * unread ones, plus a text about the receiver scope.
 */
using System.Collections.Generic;
using Demands.Application.View.DTO.Command;
using Demands.Application.View.DTO.Command.Discussion;
using Demands.Application.View.DTO.Discussion;
using Demands.Application.View.DTO.Queries.Discussion;

namespace Demands.Application.View.DTO;

public class DocumentDiscussionQueryResultViewDTO
{
    public DiscussionSearchResultViewDTO DiscussionSearchResult { get; set; }

    /// <summary>
    /// Only this member has a default, an empty list; every other reference member stays null until
    /// set.
    /// </summary>
    public List<DiscussionMessageReceiverViewDTO> DefaultMessageReceivers { get; set; } = new();

    public SendDiscussionMessageCommandViewDTO SendDiscussionMessageCommand { get; set; }

    public SetDocumentTypeDiscussionNotificationsCommandViewDTO SetDocumentTypeDiscussionNotificationsCommand { get; set; }

    public SetDocumentDiscussionNotificationsCommandViewDTO SetDocumentDiscussionNotificationsCommand { get; set; }

    public GetRangeDiscussionQueryViewDTO GetRangeDiscussionQuery { get; set; }

    public MarkAsReadDiscussionCommandViewDTO MarkAsReadDiscussionCommand { get; set; }

    public CountOfUnreadDiscussionQueryViewDTO CountOfUnreadDiscussionQuery { get; set; }

    public string ReceiverScopeMessage { get; set; }
}
