/*
 * Finds a tab by id across all the sections the cache returns for a profile.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Search;
using Demands.Services.Search;

namespace Demands.Services.Extensions
{
    public static class SectionCacheExtensions
    {
        public static async Task<Tab> GetTab(this SectionCache self, AggregatedProfile profile, Guid? tabId, CancellationToken ct)
        {
            // A null tab id returns null at once, without reading the cache.
            if (!tabId.HasValue)
                return null;

            // Returns null when no tab matches and throws if two tabs share the id.
            return (await self.Get(profile, ct)).SelectMany(x => x.Tabs).SingleOrDefault(x => x.Id == tabId);
        }
    }
}
