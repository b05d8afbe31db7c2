/*
 * Registers the view services that shape data for the UI. Signature slot list, document search,
 * section and document type views are singletons. Most of the others are scoped per request, and
 * app links are transient, so a new instance is made each time one is resolved.
 */
using Demands.Application.Public.View;
using Demands.Application.View;
using Demands.Application.View.DTO.Queries.Sections;
using Demands.Common;
using Demands.Services;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Demands.Web.Modules
{
    public class ViewModule : IModule
    {
        public void RegisterServices(IServiceCollection services)
        {
            services.AddSingleton<ISignatureSlotListViewService, SignatureSlotListViewService>();
            services.AddSingleton<DocumentSearchViewService>();
            services.AddSingleton<SectionViewService>();
            services.AddScoped<ITagViewService, TagViewService>();
            services.AddScoped<UserViewService>();
            // UserViewService is also registered under its concrete type above. Within one
            // request, resolving the class and resolving the interface give two separate
            // instances.
            services.AddScoped<IUserViewService, UserViewService>();
            services.AddScoped<AdminViewService>();
            services.AddScoped<DeclensionCorrectionViewService>();
            services.AddScoped<ScratchViewService>();
            services.AddScoped<IAttachmentViewService, AttachmentViewService>();
            services.AddSingleton<DocumentTypeViewService>();
            services.AddScoped<IDocumentViewService, DocumentViewService>();
            services.AddScoped<DocumentRequestViewService>();
            // Being transient, this service gets a new instance on every resolution, even within a
            // single request.
            services.AddTransient<IAppLinkViewService, AppLinkViewService>();
        }
    }
}
