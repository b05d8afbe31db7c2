/*
 * Delegates all registration to AddDllModules with the configuration given to the constructor;
 * this module adds nothing of its own.
 */
using Demands.Common;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Web.Modules
{
    public class ExternalDllModule : IModule
    {
        private readonly IConfiguration _configuration;

        public ExternalDllModule(IConfiguration configuration)
        {
            _configuration = configuration;
        }

        public void RegisterServices(IServiceCollection services)
        {
            services.AddDllModules(_configuration);
        }
    }
}
