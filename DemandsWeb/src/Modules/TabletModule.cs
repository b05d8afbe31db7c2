/*
 * Registers the tablet-facing services as scoped, so each request gets its own instance. They are
 * registered by concrete type only, so they have to be resolved by their class rather than by an
 * interface.
 */
using Demands.Application.Api;
using Demands.Application.Tablet;
using Demands.Common;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Web.Modules
{
    public class TabletModule : IModule
    {
        public void RegisterServices(IServiceCollection services)
        {
            services.AddScoped<ScratchTabletService>();
            services.AddScoped<DocumentTabletService>();
            services.AddScoped<DocumentSearchTabletService>();
            services.AddScoped<DocumentCommandTabletHandler>();
            services.AddScoped<SectionTabletService>();
            services.AddScoped<UserTabletService>();
            services.AddScoped<OrgStructureTabletService>();
        }
    }
}
