/*
 * Registers this layer's services in one IServiceCollection and sets each one's lifetime. Most are
 * singletons. Discussion, registry, attachment, scratch, authentication and document type creation
 * services are scoped, while list builders, post name helpers and the approvement configurator are
 * transient. Several classes are registered both under an interface and under their own type.
 * Families of document type factories, actions, triggers, templates, sticker factories and
 * registry number components come in through assembly-based extension calls. RegisterServices only
 * adds registrations, and nothing is built until the container resolves it.
 */
using System.Collections.Generic;
using Demands.Common;
using Demands.Services.Extensions;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

using static Solo.Toolbox.Extensions.ServiceCollectionExtensions;

namespace Demands.Services;

public class ServicesModule : IModule
{
    /// <summary>
    /// The configuration is kept in _config until RegisterServices hands it to AddConfiguration for
    /// SectionCacheConfiguration.
    /// </summary>
    public ServicesModule(IConfiguration config)
    {
        _config = config;
    }

    public void RegisterServices(IServiceCollection batch)
    {
        // Microsoft DI treats each Add call as its own registration. So a class added both under
        // an interface and by itself, such as DiscussionService, RegistryService or RegistryCache,
        // gives one instance when resolved by interface and another when resolved by class. For
        // scoped ones this holds within the same scope.
        batch.AddSingleton<IDocumentService, DocumentService>()
             .AddSingleton<OrgRelationTypeProvider>()
             .AddSingleton<IDocumentCommandDraftService, DocumentCommandDraftService>()
             .AddSingleton<DocumentCache>()
             .AddSingleton<Demands.Services.Public.ICounterUpdateService, CounterUpdateService>()
             .AddSingleton<IDocumentMembershipService, DocumentMembershipService>()
             .AddSingleton<IDocumentTextFormatter, DocumentTextFormatter>()
             .AddSingleton<DocumentNumberProvider>()
             .AddSingleton<Demands.Services.Attachments.AttachmentBufferCache>()
             .AddSingleton<Demands.Services.Search.TokenDefinitionProvider>()
             .AddSingleton<Demands.Services.Search.SearchQueryCache>()
             .AddConfiguration<Demands.Services.Public.SectionCacheConfiguration>(_config)
             .AddSingleton<Demands.Services.Search.SectionCache>()
             .AddSingleton<Demands.Services.Search.ISectionFactory, Demands.Services.Search.SectionFactory>()
             .AddSingleton<Demands.Services.Search.SectionFactory>()
             .AddSingleton<UserSettingsCache>()
             .AddScoped<DiscussionService>()
             .AddScoped<IDiscussionService, DiscussionService>()
             .AddSingleton<Registries.RegistryNumberComponentTypeProvider>()
             .AddScoped<Registries.RegistryService>()
             .AddScoped<Registries.IRegistryService, Registries.RegistryService>()
             .AddSingleton<Registries.RegistryCache>()
             .AddSingleton<Registries.IRegistryCache, Registries.RegistryCache>()
             .AddSingleton<Core.Data.Interfaces.ProfileHistoryPatchService>()
             .AddSingleton<SearchQueryService>()
             .AddSingleton<AssistantService>()
             .AddSingleton<RolesConfigurationService>()
             // Search Token Group Comparers
             .AddSingleton<Demands.Services.Search.DefaultTokenGroupComparer>()
             .AddSingleton<Demands.Services.Search.ITokenGroupComparerProvider, Demands.Services.Search.TokenGroupComparerProvider>();

        // Document Types
        batch.AddTransient<Types.DocumentTypeActionListBuilder>()
             .AddTransient<Types.DocumentTypeTriggerListBuilder>()
             .AddSingleton<Types.IDocumentTypeProvider, Types.DocumentTypeProvider>()
             .AddScoped<Types.DocumentTypeCreator>();

        // Document Parts
        batch.AddSingleton<DocumentParts.DocumentTypePartFactory>();

        // Document Misc
        batch.AddSingleton<DocumentMiscService>();

        // DI
        batch.AddSingleton<IComparer<Core.Model.DocumentTypes.DocumentType>, DefaultDocumentTypeComparer>();

        // As with the pairs above, the interface and the concrete resolver are two separate
        // singletons.
        batch.AddSingleton<IDocumentCommandTypeNameResolver, DefaultDocumentCommandTypeNameResolver>()
             .AddSingleton<DefaultDocumentCommandTypeNameResolver>();

        batch.AddSingleton<Core.DTOConverter>();
        batch.AddSingleton<PeriodParser.PeriodParser>();
        batch.AddSingleton<DocumentParts.DocumentPartResolver>();
        batch.AddSingleton<LanguageUtils.Declensions.DeclensionCache>();
        batch.AddSingleton<LanguageUtils.IOrgTextFormatter, LanguageUtils.DefaultOrgTextFormatter>()
             .AddSingleton<LanguageUtils.DefaultOrgTextFormatter>();

        // DocumentXmlFactoryResolver receives every registered IDocumentXmlFactory and throws from
        // its constructor when two serve one document type. Since it is a singleton, that error
        // appears on its first resolve.
        batch.AddSingleton<Xml.IDocumentXmlFactoryResolver, Xml.DocumentXmlFactoryResolver>();
        batch.AddSingleton<Licensing.LicenseLoader>();
        batch.AddSingleton<Licensing.ILicenseStatus, Licensing.LicenseStatus>();
        batch.AddScoped<Authentication.AuthenticationTypeProvider>();

        // IProfileContextService resolves to the licensed implementation, while
        // ProfileContextService is added only under its own class.
        batch.AddSingleton<Profiles.IProfileContextService, Licensing.LicensedProfileContextService>()
             .AddSingleton<Profiles.Contexts.ProfileContextService>()
             .AddSingleton<Profiles.IProfileService, Profiles.ProfileService>()
             .AddSingleton<Profiles.ProfileProvider>()
             .AddSingleton<Profiles.Contexts.IProfileContextBuilder>(typeof(Profiles.Contexts.IProfileContextBuilder).Assembly)
             .AddSingleton<Profiles.IProfileProvider>(typeof(Profiles.IProfileProvider).Assembly)
             .AddSingleton<Profiles.Providers.SuccessorProfileProvider>();

        // PostNames
        batch.AddChains(typeof(PostNames.IPostNameFormatRule).Assembly);
        batch.AddTransient<PostNames.Rules.PostNameRuleHelper>()
             .AddTransient<PostNames.IPostNameService, PostNames.PostNameService>();

        // Document Parts from another assemblies
        batch.AddDocumentTypeFactoriesFrom(typeof(Types.Factories.DocumentTypeFactory).Assembly)
             .AddNoteStickersFactoriesFrom(typeof(NoteStickers.NoteStickerFactory<>).Assembly)
             .AddDocumentActionsFrom(typeof(Actions.DocumentAction<>).Assembly)
             .AddDocumentTriggersFrom(typeof(Triggers.DocumentTrigger<>).Assembly)
             .AddDocumentTypeConfigurationsFrom(typeof(Types.Factories.IDocumentTypeConfiguration).Assembly)
             .AddDocumentTemplatesFrom(typeof(Templates.DocumentTemplate<>).Assembly)
             .AddApprovementListTemplatesFrom(typeof(Templates.ApprovementListTemplate<>).Assembly)
             .AddRegistryNumberComponentTypesFrom(typeof(Registries.IRegistryNumberComponentType).Assembly);

        // Scoped, so each request scope gets its own ScratchService.
        batch.AddScoped<ScratchService>();

        batch.AddScoped<Attachments.IAttachmentService, Attachments.AttachmentService>();
        batch.AddScoped<Attachments.AttachmentDownloadOptionsBuilder>();

        // Search
        batch.AddSingleton<Search.DocumentSearchService>();

        // One domain event service plus one handler per event type, each registered against
        // IHandles of its event. If a second handler were added for the same event, a single
        // resolve would return the last one added, while IEnumerable resolves would return both.
        batch.AddSingleton<Events.Domain.IDomainEventService, Events.Domain.DomainEventService>();
        batch.AddSingleton<Events.Domain.IHandles<Events.Domain.RolesChangedEvent>, Events.Domain.RolesChangedEventHandler>();
        batch.AddSingleton<Events.Domain.IHandles<Events.Domain.NewDiscussionMessageEvent>, Events.Domain.NewDiscussionMessageEventHandler>();
        batch.AddSingleton<Events.Domain.IHandles<Events.Domain.MarkDiscussionMessageAsReadEvent>, Events.Domain.MarkDiscussionMessageAsReadEventHandler>();

        // Transient, so each resolve builds a new configurator.
        batch.AddTransient<IApprovementConfigurator, ApprovementConfigurator>();

        batch.AddSingleton<LanguageUtils.DeclensionCorrectionService>();
        batch.AddSingleton<IDocumentCommentFormatter, DocumentCommentFormatter>();
    }

    /// <summary>
    /// Set only in the constructor and read only in RegisterServices.
    /// </summary>
    private IConfiguration _config;
}
