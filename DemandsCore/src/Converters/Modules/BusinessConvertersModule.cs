using Demands.Core.Converters.Data;
using Demands.Core.Data.DTO;
using Demands.Core.Data.DTO.Registries;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Registries;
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
        // The commands kept in the document history (DTOConverterMark.Default).
        batch.RegisterDocumentCommandConverters();

        // Member by member: the nested parts of documents, blueprints and registries.
        batch.RegisterConverter(new AutomapperDataDTOConverter<ImplementationTask, ImplementationTaskDataDTO>());
        batch.RegisterConverter(new AutomapperDataDTOConverter<DocumentDiffSnapshot, DocumentDiffSnapshotDataDTO>());
        batch.RegisterConverter(new AutomapperDataDTOConverter<RetroactiveRegistrationStrategy, RetroactiveRegistrationStrategyDataDTO>());
        batch.RegisterConverter(new AutomapperDataDTOConverter<RegistryNumberComponent, RegistryNumberComponentDataDTO>());
        // The muted document types of the user settings, stored by id.
        batch.AddSingleton<IAutomapperConfiguration, DocumentTypeGuidConverter>();
    }
}
