/*
 * Lets a contractor be looked up by org unit. The org unit's Id is used as the catalog key, and no
 * cancellation token is passed.
 */
using System.Threading;
using System.Threading.Tasks;
using Demands.Core.Model.Contractors;
using Demands.Core.Model.Organization;

namespace Demands.Services.Extensions
{
    public static class CatalogServiceExtensions
    {
        public static async Task<Contractor> GetAsync(this ICatalogService<Contractor> self, OrgUnit orgUnit) =>
            await self.GetAsync(orgUnit.Id, default(CancellationToken));
    }
}
