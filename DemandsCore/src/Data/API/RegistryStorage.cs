using Demands.Core.Data.Extensions;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model.Registries;

namespace Demands.Core.Data.API;

/// <summary>Reads stored numbering registries.</summary>
public static class RegistryStorage
{
    private static IRegistryDataService DataService => Service<IRegistryDataService>.GetInstance();

    public static async Task<List<Registry>> GetAll(CancellationToken ct = default)
        => (await DataService.GetAll(ct)).Select(x => x.FromDataDTO()).ToList();

    /// <summary>The registry, or null when there is none with this id.</summary>
    public static async Task<Registry> Get(Guid id, CancellationToken ct = default)
        => (await DataService.Get(id, ct)).FromDataDTO();
}
