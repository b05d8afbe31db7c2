/*
 * Paged search over a document's discussion by term, using Skip and Count. Unlike
 * DiscussionSearchOptionsViewDTO, it has no profile id.
 */
using System;

namespace Demands.Application.View.DTO.Queries.Discussion;

public class SearchDiscussionQueryViewDTO : QueryViewDTO
{
    public string Term { get; set; }

    public int Count { get; set; }

    public int Skip { get; set; }

    public Guid DocumentId { get; set; }
}
