/*
 * Paged registry search that also carries a registry details query template.
 */
namespace Demands.Application.View.DTO.Queries.Registries;

public class SearchRegistriesQueryViewDTO : QueryViewDTO
{
    public int Skip { get; set; }

    public int Count { get; set; }

    public GetRegistryDetailsQueryViewDTO GetRegistryDetailsQuery { get; set; }
}
