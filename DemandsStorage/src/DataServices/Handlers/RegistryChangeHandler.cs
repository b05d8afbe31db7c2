/*
 * Applies registry changes using only the base entity handler behaviour.
 */
using Demands.Core.Data.DTO.Registries;
using Demands.Storage.Model;

namespace Demands.Storage.DataServices.Handlers;

public class RegistryChangeHandler : EntityChangeHandler<RegistryRecord, RegistryDataDTO>
{
}
