using Demands.Core.Data.DTO;

namespace Demands.Core.Data.Interfaces;

public interface IPeriodicDocumentDataService
{
    /// <summary>Every periodic document not deleted.</summary>
    Task<List<PeriodicDocumentDataDTO>> GetAll();
}
