/*
 * Registers the mobile-facing services with one instance per scope, the DTO type provider and the
 * DTO types scanned from the mobile DTO assembly, a typed HttpClient for the client mobile
 * service, and the default HttpClient configurator.
 */
using Demands.Application;
using Demands.Application.Mobile;
using Demands.Application.Mobile.Services;
using Demands.Mobile;
using Demands.Mobile.Common.Extensions;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Web.Modules
{
    public class MobileModule : Common.IModule
    {
        public void RegisterServices(IServiceCollection batch)
        {
            batch.AddScoped<AttachmentMobileService>();
            batch.AddScoped<UserMobileService>();
            batch.AddScoped<DocumentRequestMobileService>();
            batch.AddScoped<DocumentMobileService>();
            batch.AddScoped<DiscussionMobileService>();
            batch.AddScoped<ImplementationMobileService>();
            batch.AddScoped<ScratchMobileService>();
            batch.AddScoped<SectionMobileService>();
            batch.AddScoped<TagMobileService>();

            batch.AddScoped<ISignatureSlotListMobileService, SignatureSlotListMobileService>();

            batch.AddSingleton<DocumentMobileDTOTypesProvider>();
            batch.AddDocumentMobileDTOTypes(typeof(Mobile.DTO.Documents.DocumentMobileDTO).Assembly);

            // AddHttpClient registers DemandsClientMobileService as a typed client, so each
            // resolve yields a transient instance built around an HttpClient from the factory.
            batch.AddHttpClient<DemandsClientMobileService>();

            batch.AddSingleton<IHttpClientConfigurator, DefaultHttpClientConfigurator>();
        }
    }
}
