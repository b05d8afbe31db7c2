/*
 * Registers the organization structure services in the container, mostly as singletons so that one
 * instance serves the whole application. The group, token and event handler services are transient
 * instead. Chained handlers are added by scanning an assembly, and a single load state holder is
 * kept for the organization structure.
 */
using Demands.Common;
using Demands.Core.Data.Interfaces;
using Demands.Services;
using Demands.Services.OrgStructure;
using Demands.Services.OrgStructure.OrgStructureEditor;
using Demands.Web.Common.Filters;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using OrgStructure;
using Solo.Toolbox.Extensions;

namespace Demands.Web.Modules
{
    public class OrgStructureModule : IModule
    {
        public void RegisterServices(IServiceCollection services)
        {
            services.AddSingleton<DemandsOrganizationViewBuilder>();
            services.AddSingleton<IOrgStructureViewService, OrgStructureViewService>();
            // This is a second, separate singleton registration, so resolving
            // OrgStructureViewService directly gives a different instance from resolving
            // IOrgStructureViewService.
            services.AddSingleton<OrgStructureViewService>();
            services.AddSingleton<IOrgStructureSearchViewService, OrgStructureSearchViewService>();
            services.AddSingleton<IProcurationService, ProcurationService>();
            services.AddSingleton<IEmployeeService, EmployeeService>();
            services.AddSingleton<IEmployeeContractService, EmployeeContractService>();
            services.AddSingleton<IOrgUnitService, OrgUnitService>();
            services.AddSingleton<IAppointmentService, AppointmentService>();
            services.AddSingleton<IOrgRelationService, OrgRelationService>();
            services.AddSingleton<IWorkCalendarService, WorkCalendarService>();
            services.AddSingleton<IOrgStructureSearchService, OrgStructureSearchService>();
            services.AddSingleton<ISubstitutionService, SubstitutionService>();
            // A transient service gets a new instance on every resolution. A singleton that
            // depends on one of these keeps the first instance it receives for its whole lifetime.
            services.AddTransient<IOrgGroupService, OrgGroupService>();
            services.AddTransient<IOrgGroupComponentService, OrgGroupComponentService>();
            services.AddTransient<IQueryToOrgTokensConverter, QueryToOrgTokensConverter>();
            services.AddTransient<IOrgTokenFactory, OrgTokenFactory>();
            // OrgStructureTaskRunner is what the container supplies whenever an
            // organization-refreshed event handler is requested.
            services.AddTransient<IOrganizationRefreshedEventHandler, OrgStructureTaskRunner>();
            // The assembly is found through the type that declares
            // IDemandsOrganizationViewBuilder, so only chain types inside that assembly are picked
            // up.
            services.AddChains(typeof( IDemandsOrganizationViewBuilder).Assembly);
            services.AddSingleton<OrgStructureLoadStateHolder>();
        }
    }
}
