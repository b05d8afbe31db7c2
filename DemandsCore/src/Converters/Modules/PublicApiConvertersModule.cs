using Demands.Common;
using Demands.Core.Converters.PublicApi;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Core.Converters.Modules;

/// <summary>
/// Converts the domain model to the public API's DTOs and back: every converter of PublicApi/.
/// </summary>
public class PublicApiConvertersModule : IModule
{
    public void RegisterServices(IServiceCollection batch)
    {
        batch.RegisterConverters(typeof(AutomapperApiDTOConverter<,>));
    }
}
