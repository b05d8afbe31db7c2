using Demands.Core.Data.DTO.Search;

namespace Demands.Core.Data.Interfaces;

public interface ISearchQueryDataService
{
    /// <summary>Every saved search that is not deleted.</summary>
    Task<List<SearchQueryDataDTO>> GetAll(CancellationToken ct);
}
