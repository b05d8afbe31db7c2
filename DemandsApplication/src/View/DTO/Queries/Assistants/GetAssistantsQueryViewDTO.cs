/*
 * Query for the assistants of one org unit, identified by OrgUnitId.
 */
using System;

namespace Demands.Application.View.DTO.Queries.Assistants;

public class GetAssistantsQueryViewDTO : QueryViewDTO
{
    public Guid OrgUnitId { get; set; }
}
