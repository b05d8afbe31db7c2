using Demands.Core.Converters.Data;
using Demands.Core.Data.DTO;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Core.Converters;

public static class DataAutomappingServiceCollectionExtensions
{
    /// <summary>
    /// Registers the converter between a catalog model and the data form an integrated system
    /// (a master data file) gives it, under <see cref="DTOConverterMark.Integration"/>, where the file
    /// catalogs look for it. One converter instance serves both the mapping configuration and the
    /// conversion; without an argument a default converter is created.
    /// </summary>
    public static void RegisterDataAutomapping<TEntity, TDataDTO>(
        this IServiceCollection self,
        AutomapperDataDTOConverter<TEntity, TDataDTO> converter = null)
        where TDataDTO : DataDTO
    {
        converter ??= new AutomapperDataDTOConverter<TEntity, TDataDTO>(DTOConverterMark.Integration);
        self.AddSingleton<IAutomapperConfiguration>(converter);
        self.AddSingleton<IDTOConverter>(converter);
    }
}
