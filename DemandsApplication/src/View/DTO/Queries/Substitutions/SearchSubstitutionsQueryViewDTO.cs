/*
 * Paged substitution search that carries the details query template for a batch.
 */
namespace Demands.Application.View.DTO.Queries.Substitutions;

public sealed class SearchSubstitutionsQueryViewDTO : QueryViewDTO
{
    public int Skip { get; set; }

    public int Count { get; set; }

    public GetSubstitutionDetailsQueryViewDTO GetSubstitutionDetailsQuery { get; set; }
}
