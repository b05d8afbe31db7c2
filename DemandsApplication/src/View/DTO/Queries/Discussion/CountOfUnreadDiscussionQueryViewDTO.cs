/*
 * Query for the unread discussion count of one document.
 */
using System;

namespace Demands.Application.View.DTO.Queries.Discussion;

public class CountOfUnreadDiscussionQueryViewDTO : QueryViewDTO
{
    public Guid DocumentId { get; set; }
}
