/*
 * Result of a discussion search for one profile, with the matching messages and a total
 * attachments count. Messages starts as an empty list, not null.
 */
using System;
using System.Collections.Generic;

namespace Demands.Application.View.DTO.Discussion;

public class DiscussionSearchResultViewDTO : ViewDTO
{
    public Guid ProfileId { get; set; }

    public List<DiscussionMessageViewDTO> Messages { get; set; } = [];

    public int TotalAttachmentsCount { get; set; }
}
