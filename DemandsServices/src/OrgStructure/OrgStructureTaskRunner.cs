/*
 * Sets the shared org structure load state after a load, then refreshes the license status if it
 * is already initialized. The load is marked Failed when no org unit has a chief and Completed
 * otherwise. The state is written before the license step, so it stays set even when the refresh
 * is skipped or throws.
 */
using Demands.Services.Licensing;
using Microsoft.Extensions.DependencyInjection;
using OrgStructure;
using OrgStructure.Model;

namespace Demands.Services.OrgStructure;

public class OrgStructureTaskRunner(
    OrgStructureLoadStateHolder loadState,
    IServiceScopeFactory serviceScopeFactory)
    : IOrganizationRefreshedEventHandler
{
    public async Task RunAfterLoad(CancellationToken ct)
    {
        // This counts org units that have a chief, not people, so a structure with units but no
        // chiefs still counts as a failed load.
        var peopleCount = OrgStructureApi
            .GetOrganization()
            .OrgUnits
            .Count(x => x.Chief is not null);

        OrgStructureLoadState state;

        if (peopleCount == 0)
        {
            state = OrgStructureLoadState.Failed;

            loadState.Set(state);
        }
        else
        {
            state = OrgStructureLoadState.Completed;

            loadState.Set(state);
        }

        // ILicenseStatus comes from a new scope, which is disposed only after the awaited refresh
        // finishes.
        using var scope = serviceScopeFactory.CreateScope();
        var licenseStatus = scope.ServiceProvider.GetRequiredService<ILicenseStatus>();

        if (!licenseStatus.IsInitialized)
        {
            return;
        }

        await licenseStatus.RefreshAsync(ct);
    }
}
