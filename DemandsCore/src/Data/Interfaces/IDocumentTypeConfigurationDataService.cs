/*
 * Loads every stored document type configuration in data form, cancellable.
 */
using Demands.Core.Data.DTO;

namespace Demands.Core.Data.Interfaces;

public interface IDocumentTypeConfigurationDataService
{
    Task<List<DocumentTypeConfigurationDataDTO>> GetAllAsync(CancellationToken ct = default);
}
