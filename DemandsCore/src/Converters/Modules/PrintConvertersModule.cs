using Demands.Common;
using Demands.Core.Converters.Print;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Core.Converters.Modules;

/// <summary>
/// Converts the domain model to the data of printed forms: every converter of Print/.
/// </summary>
public class PrintConvertersModule : IModule
{
    public void RegisterServices(IServiceCollection batch)
    {
        batch.RegisterConverters(typeof(AutomapperPrintDTOConverter<,>));
    }
}
