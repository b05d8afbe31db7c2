/*
 * Registers the application layer in the container: JSON serialization, generic document command
 * handlers, request descriptors scanned from several assemblies, the request resolvers that use
 * them, and view-side providers. The configuration passed to the constructor is kept for the
 * configuration-bound registrations further down. Nothing is resolved here, so registration order
 * matters only where the same service type is added more than once.
 */
using System.Reflection;
using Demands.Application;
using Demands.Application.Mobile.CommandHandlers.Documents;
using Demands.Application.Mobile.Services;
using Demands.Application.Requests;
using Demands.Application.View.CommandHandlers;
using Demands.Application.View.DTO;
using Demands.Common;
using Demands.Mobile.DTO;
using Demands.Services;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Solo.Toolbox.Extensions;
using Demands.Application.View;

namespace Demands.Web.Modules
{
    public class ApplicationModule : IModule
    {
        private readonly IConfiguration _configuration;

        public ApplicationModule(IConfiguration configuration)
        {
            _configuration = configuration;
        }

        public void RegisterServices(IServiceCollection services)
        {
            services.AddSingleton<IJsonSerializer, JsonSerializeService>();

            // Open generic registrations: the container closes them for any set of type arguments
            // asked for, with one instance per scope.
            services.AddScoped(typeof(DefaultDocumentCommandViewHandler<,,>));
            services.AddScoped(typeof(DefaultDocumentCommandMobileHandler<,,>));

            // Request descriptors are collected by scanning each listed assembly, ending with this
            // web assembly, so a request type in any other assembly is not picked up unless that
            // assembly is added here.
            services.AddRequestDescriptorsFrom(typeof(ViewDTO).Assembly);
            services.AddRequestDescriptorsFrom(typeof(WebHooker).Assembly);
            services.AddRequestDescriptorsFrom(typeof(MobileDTO).Assembly);
            services.AddRegistryNumberComponentTypes(typeof(Application.View.DTO.Registries.RegistryNumberComponentViewDTO).Assembly);
            services.AddRequestDescriptorsFrom(Assembly.GetExecutingAssembly());

            services.AddSingleton<IWebHooker, WebHooker>();
            services.AddSingleton<IRequestResolver, RequestResolver>();
            services.AddSingleton<IDocumentRequestResolver, DocumentRequestResolver>();
            services.AddSingleton<RequestPipelineResolver>();
            
            // Services
            services.AddSingleton<Demands.Services.NoteStickers.INoteStickerService, Demands.Services.NoteStickers.NoteStickerService>();
            services.AddSingleton<Services.LanguageUtils.IActivityTextEngine, Application.ActivityTextEngine.ActivityTextEngine>();

            services.AddConfiguration<ProductModeBadgeConfiguration>(_configuration);
            // Both badge providers share the interface: asking for
            // IEnumerable<IBadgesViewProvider> yields both in this order, while a single resolve
            // yields the last one.
            services.AddScoped<IBadgesViewProvider, VerificationBadgesViewProvider>();
            services.AddScoped<IBadgesViewProvider, DeadlinePostponementBadgesViewProvider>();
            
            services.AddScoped<ImplementationViewService>();
            
            services.AddConfigurationViews(typeof(Application.View.DTO.DocumentTypeConfigurations.DocumentTypeConfigurationViewDTO).Assembly);
            services.AddSingleton<DocumentTypeConfigurationViewProvider>();
        }
    }
}
