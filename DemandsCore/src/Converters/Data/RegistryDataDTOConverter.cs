/*
 * Declares the registry converter, adding no rules to the base mapping.
 */
using Demands.Core.Data.DTO.Registries;
using Demands.Core.Model.Registries;

namespace Demands.Core.Converters.Data
{
    public class RegistryDataDTOConverter : AutomapperDataDTOConverter<Registry, RegistryDataDTO>
    {
    }
}
