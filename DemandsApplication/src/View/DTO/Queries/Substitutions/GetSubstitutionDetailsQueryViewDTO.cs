/*
 * Query for the details of one substitution batch by BatchId.
 */
using System;

namespace Demands.Application.View.DTO.Queries.Substitutions;

public sealed class GetSubstitutionDetailsQueryViewDTO : QueryViewDTO
{
    public Guid BatchId { get; set; }
}
