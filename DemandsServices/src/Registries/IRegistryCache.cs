/*
 * Declares the registry cache interface, which has no members.
 */
namespace Demands.Services.Registries;

public interface IRegistryCache
{
}
