/*
 * Registers the storage layer's services with the dependency-injection container. Data-service
 * interfaces are mapped to their implementations with a scoped lifetime, while the change handlers
 * and the document migration patch provider are singletons. Every handler is added under the same
 * IChangeHandler interface, so resolving IEnumerable<IChangeHandler> yields all of them in the
 * order written here. Several handlers reuse the generic EntityChangeHandler, closed over a
 * storage record type and its matching DTO type.
 */
using Demands.Common;
using Demands.Core.Data.DTO;
using Demands.Core.Data.DTO.Discussion;
using Demands.Core.Data.Interfaces;
using Demands.Services;
using Demands.Storage.DataServices;
using Demands.Storage.DataServices.Handlers;
using Demands.Storage.Model;
using Demands.Storage.Model.Discussion;
using Demands.Storage.Patches;

using Microsoft.Extensions.DependencyInjection;

namespace Demands.Storage
{
    /// <summary>
    /// Модуль предоставляет сервисы для работы с данными.
    /// </summary>
    public class StorageModule : IModule
    {
        /// <inheritdoc/>
        public void RegisterServices(IServiceCollection batch)
        {
            // Each scoped service gets one instance per scope. Each interface here is registered
            // once, so resolving it returns exactly this implementation. If the same interface
            // were registered again below, the later registration would win for single-instance
            // resolution.
            batch.AddScoped<IDocumentDataService, DocumentDataService>();
            batch.AddScoped<IDocumentTypeConfigurationDataService, DocumentTypeConfigurationDataService>();
            batch.AddScoped<IChangeDataService, ChangeDataService>();
            batch.AddScoped<IDiscussionDataService, DiscussionDataService>();
            batch.AddScoped<IRegistryDataService, RegistryDataService>();
            batch.AddScoped<ITagDataService, TagDataService>();
            batch.AddScoped<ISearchQueryDataService, SearchQueryDataService>();
            batch.AddScoped<ISectionDataService, SectionDataService>();
            batch.AddScoped<IUserSettingsDataService, UserSettingsDataService>();
            batch.AddScoped<IDeclensionDataService, DeclensionDataService>();
            batch.AddScoped<IPeriodicDocumentDataService, PeriodicDocumentDataService>();
            batch.AddScoped<IProfileHistoryDataService, ProfileHistoryDataService>();

            // These handlers are singletons, so their constructors must not take the scoped data
            // services above; with scope validation on, the container rejects that. Resolving a
            // single IChangeHandler returns only the last one registered, the periodic-document
            // handler, so code that needs every handler must resolve them as a collection.
            batch.AddSingleton<IChangeHandler, ProfileHistoryItemChangeHandler>();
            batch.AddSingleton<IChangeHandler, EntityChangeHandler<DiscussionMessageReadoutRecord, DiscussionMessageReadoutDataDTO>>();
            batch.AddSingleton<IChangeHandler, EntityChangeHandler<DiscussionMessageRecord, DiscussionMessageDataDTO>>();
            batch.AddSingleton<IChangeHandler, MarkProfileHistoryItemsAsReadChangeHandler>();
            batch.AddSingleton<IChangeHandler, EntityChangeHandler<TagRecord, TagDataDTO>>();
            batch.AddSingleton<IChangeHandler, SearchQueryChangeHandler>();
            batch.AddSingleton<IChangeHandler, SectionChangeHandler>();
            batch.AddSingleton<IChangeHandler, UserSettingsChangeHandler>();
            batch.AddSingleton<IChangeHandler, CommandDraftChangeHandler>();
            batch.AddSingleton<IChangeHandler, SaveDocumentChangeHandler>();
            batch.AddSingleton<IChangeHandler, SaveDocumentTypeConfigurationChangeHandler>();
            batch.AddSingleton<IChangeHandler, EntityChangeHandler<DeclensionCorrectionRecord, DeclensionCorrectionDataDTO>>();
            batch.AddSingleton<IChangeHandler, UpdateDocumentAccessHistoryChangeHandler>();
            batch.AddSingleton<IChangeHandler, SaveDeclensionCorrectionChangeHandler>();
            batch.AddSingleton<IChangeHandler, DocumentNotificationSettingsChangeHandler>();
            batch.AddSingleton<IChangeHandler, RegistryChangeHandler>();
            batch.AddSingleton<IChangeHandler, EntityChangeHandler<PeriodicDocumentRecord, PeriodicDocumentDataDTO>>();

            batch.AddSingleton<IDocumentMigrationPatchProvider, DocumentMigrationPatchProvider>();
        }
    }
}
