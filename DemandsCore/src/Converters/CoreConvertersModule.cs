/*
 * Registers the converter layer with the dependency injection container. It first adds seven
 * nested converter modules, then registers the document-field services and two AutoMapper
 * configurations as singletons.
 */
using Demands.Application;
using Demands.Common;
using Demands.Core.Converters.DocumentFields;
using Demands.Core.Converters.Modules;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Core.Converters;

public class CoreConvertersModule 
	: IModule
{
	public void RegisterServices(IServiceCollection batch)
	{
		batch
			.AddModules(new IModule[]
			{
				new BusinessConvertersModule(),
				new StorageConvertersModule(),
				new ViewConvertersModule(),
				new PublicApiConvertersModule(),
				new PrintConvertersModule(),
				new TabletConvertersModule(),
				new MobileConvertersModule()
			});
		batch.AddSingleton<IDocumentFieldConverterProvider, DocumentFieldConverterProvider>();
		batch.AddSingleton<IDocumentFieldService, DocumentFieldService>();
		// Both interfaces are registered by type, so the container builds a separate
		// DocumentFieldService instance for each interface.
		batch.AddSingleton<IDocumentFieldMobileService, DocumentFieldService>(); // обратить внимание на одну реализацию интерфейсов
		// Each AddSingleton call adds another IAutomapperConfiguration, so consumers resolve all
		// of them as a collection.
		batch.AddSingleton<IAutomapperConfiguration, ScratchListGuidConverter>();
		batch.AddSingleton<IAutomapperConfiguration, OrgGroupGuidConverter>();
	}
}
