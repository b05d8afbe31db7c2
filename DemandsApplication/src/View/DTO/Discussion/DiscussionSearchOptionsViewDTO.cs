/*
 * Search options for one document's discussion: a term, paging through Skip and Count, the
 * document id, and an optional profile id.
 */
using System;

namespace Demands.Application.View.DTO.Discussion;

public class DiscussionSearchOptionsViewDTO : ViewDTO
{
    public string Term { get; set; }

    public int Count { get; set; }

    public int Skip { get; set; }

    public Guid DocumentId { get; set; }

    public Guid? ProfileId { get; set; }
}
