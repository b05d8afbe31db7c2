using Demands.Core.Data.DTO.Search;

namespace Demands.Core.Data.Interfaces;

public interface ISectionDataService
{
    /// <summary>The stored sections of these profiles.</summary>
    Task<List<SectionDataDTO>> Get(IEnumerable<Guid> holdersIds);
}
