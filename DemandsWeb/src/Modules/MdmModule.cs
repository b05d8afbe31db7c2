/*
 * Registers the MDM client over a named HttpClient when an MDM API host is configured; with a null
 * or empty host the method returns and nothing is added.
 */
using System.Net;
using Demands.Common;
using Demands.Infrastructure.Mdm;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Cyriren.Mdm;
using Cyriren.Mdm.Models;
using System.Net.Http;
using Solo.Toolbox.Extensions;

namespace Demands.Web.Modules
{
    public class MdmModule : IModule
    {
        private readonly IConfiguration _config;

        public MdmModule(IConfiguration config)
        {
            _config = config;
        }

        public void RegisterServices(IServiceCollection services)
        {
            var apiHost = _config.GetMdmApiHost();
            if (apiHost.IsNullOrEmpty())
            {
                return;
            }

            services.AddHttpClient("mdm", x =>
            {
                x.BaseAddress = new Uri(apiHost);
            })
                .ConfigurePrimaryHttpMessageHandler(() => { return new HttpClientHandler { UseDefaultCredentials = true, UseCookies = true, CookieContainer = CookieContainer }; });

             services.AddMdmClient("Solo.Mdm", options =>
             {
                 // The MDM client takes its HttpClient from the factory by the same "mdm" name, so
                 // it gets the base address and handler set above.
                 options.UseHttpClient(x => x.GetRequiredService<IHttpClientFactory>().CreateClient("mdm"), "mdm");
             });
        }

        private static readonly CookieContainer CookieContainer = new CookieContainer();
    }
}
