/*
 * Repairs org groups that contain a component with no tokens by dropping those components and
 * saving each affected group. The task runs inside a scope that is exposed through the job
 * context, after the same org structure and business transaction initialization as the other
 * tasks. Groups without such components are not edited.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Application;
using Demands.Core;
using Demands.Core.Model.Organization.OrgGroups;
using Demands.Services;
using Demands.Services.OrgStructure;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Demands.Web.Common.Startup.Tasks;
public sealed class FixOrgGroupsStartupTask : IStartupTask
{
    private readonly IServiceScopeFactory _scopeFactory;
    private readonly JobContextAccessor _jobContextAccessor;
    private readonly ILogger<FixOrgGroupsStartupTask> _logger;

    public FixOrgGroupsStartupTask(
        IServiceScopeFactory serviceScopeFactory,
        JobContextAccessor jobContextAccessor, 
        ILogger<FixOrgGroupsStartupTask> logger) 
    { 
        _scopeFactory = serviceScopeFactory;
        _jobContextAccessor = jobContextAccessor;
        _logger = logger;
    }

    public int Order => 6;

    public async Task Run(CancellationToken ct)
    {
        using var scope = _scopeFactory.CreateScope();
        _jobContextAccessor.JobContext = new JobContext
        {
            JobId = nameof(FixOrgGroupsStartupTask),
            ServiceProvider = scope.ServiceProvider
        };
        OrgStructureOrganization.Initialize();
        BussinessTransactionContext.Initialize(Core.Model.WellKnownApplication.WebApp);

        var orgGroupService = scope.ServiceProvider.GetRequiredService<IOrgGroupService>();

        // Where is deferred, so the groups are filtered while the loop enumerates them.
        var orgGroups = orgGroupService.GetAll()
            .Where(HasBrokenComponent);

        foreach (var orgGroup in orgGroups)
        {
            // Keeps only the components that have at least one token. For example, components with
            // 2, 0 and 1 tokens leave two components.
            orgGroup.Components = orgGroup.Components
                .Where(x => x.Tokens.Count != 0)
                .ToList();

            _logger.LogWarning("Found orgGroup ({name}) with empty tokens for component! Removing broken components...", orgGroup.Name);
            // Each save is awaited before the next group is handled, so edits run one at a time in
            // enumeration order.
            await orgGroupService.Edit(orgGroup);
        }

        _jobContextAccessor.JobContext = null;
    }

    /// <summary>
    /// A group is broken when any of its components has an empty token collection. A group with no
    /// components at all is not broken.
    /// </summary>
    private bool HasBrokenComponent(OrgGroup orgGroup) => 
        orgGroup.Components
            .Any(x => x.Tokens.IsEmpty());
}
