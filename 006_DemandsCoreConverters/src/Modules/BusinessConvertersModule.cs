using Demands.Core.Converters.Data;
using Microsoft.Extensions.DependencyInjection;
using IModule = Demands.Common.IModule;

namespace Demands.Core.Converters.Modules;

/// <summary>
/// Converts the domain model to the storage's data contracts and back
/// (<see cref="DTOConverterMark.DataDTOConvert"/>): every data converter of Data/.
/// </summary>
public class BusinessConvertersModule : IModule
{
    public void RegisterServices(IServiceCollection batch)
    {
        batch.RegisterConverters(typeof(AutomapperDataDTOConverter<,>));
    }
}
