/*
 * Reads stored registries in data form: all of them, or one by id.
 */
using Demands.Core.Data.DTO.Registries;

namespace Demands.Core.Data.Interfaces;

public interface IRegistryDataService
{
    Task<List<RegistryDataDTO>> GetAll(CancellationToken ct = default);
    Task<RegistryDataDTO> Get(Guid id, CancellationToken ct = default);
}
