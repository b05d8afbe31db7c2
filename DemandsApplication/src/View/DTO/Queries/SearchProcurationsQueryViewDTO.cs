/*
 * Paged procuration search that carries the query for opening a single procuration.
 */
namespace Demands.Application.View.DTO.Queries;

public class SearchProcurationsQueryViewDTO : QueryViewDTO
{
    public int Skip { get; set; }

    public int Count { get; set; }

    public GetProcurationQueryViewDTO GetProcurationQuery { get; set; }
}
