using Demands.Core.Data.DTO;

namespace Demands.Core.Data.Interfaces;

public interface IPeriodicDocumentDataService
{
    /// <summary>Every periodic document not deleted.</summary>
    Task<List<PeriodicDocumentDataDTO>> GetAll();
    /// <summary>The periodic document, deleted or not; null when not found.</summary>
    Task<PeriodicDocumentDataDTO> Get(Guid id);
}
