using Microsoft.Extensions.DependencyInjection;

namespace Demands.Common;

/// <summary>
/// A unit of the program that registers its own services in the container.
/// </summary>
public interface IModule
{
    /// <summary>Adds the module's services; a module without registrations of its own adds nothing.</summary>
    void RegisterServices(IServiceCollection services)
    {
    }
}
