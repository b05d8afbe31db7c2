/*
 * Registers the public API services. Most are scoped, so each request gets its own instance, while
 * the profile and document type services are singletons. The scratch and tablet API services are
 * registered only under their concrete types.
 */
using Demands.Application.Api;
using Demands.Application.Public.Api;
using Demands.Common;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Web.Modules
{
    public class PublicApiModule : IModule
    {
        public void RegisterServices(IServiceCollection services)
        {
            services.AddScoped<IDocumentApiService, DocumentApiService>();
            services.AddScoped<IDocumentSearchApiService, DocumentSearchApiService>();
            services.AddSingleton<IProfileApiService, ProfileApiService>();
            services.AddScoped<IDiscussionApiService, DiscussionApiService>();
            services.AddScoped<ScratchApiService>();
            services.AddScoped<DocumentTabletApiService>();
            services.AddScoped<DocumentSearchTabletApiService>();
            services.AddSingleton<IDocumentTypeApiService, DocumentTypeApiService>();
        }
    }
}
