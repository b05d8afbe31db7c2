/*
 * Adds the org-structure collector service, one instance per scope, with no configuration
 * involved.
 */
using Demands.Common;
using Demands.Services.OrgStructure.FacsimileCollector;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Web.Modules
{
    public class CollectorModule : IModule
    {
        public void RegisterServices(IServiceCollection services)
        {
            services.AddScoped<OrgStructureCollectorService>();
        }
    }
}
