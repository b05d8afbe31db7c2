using Demands.Common;
using Demands.Core.Converters.Records;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Core.Converters.Modules;

/// <summary>
/// Maps the stored records to the data contracts and back: every record configuration of Records/.
/// </summary>
public class StorageConvertersModule : IModule
{
    public void RegisterServices(IServiceCollection batch)
    {
        batch.RegisterConfigurations(typeof(AutomapperRecordConfiguration<,>));
    }
}
