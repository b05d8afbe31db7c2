/*
 * Query for a document's messages between a start and an end message id, with AddToCount as an
 * extra integer.
 */
using System;

namespace Demands.Application.View.DTO.Queries.Discussion;

public class GetRangeDiscussionQueryViewDTO : QueryViewDTO
{
    public Guid DocumentId { get; set; }

    public Guid StartMessageId { get; set; }

    public Guid EndMessageId { get; set; }

    public int AddToCount { get; set; }
}
