/*
 * Raises a RolesChangedEvent for the given org unit through the domain event service and waits
 * until all its handlers have finished.
 */
using System.Threading.Tasks;
using Demands.Core.Model.Organization;
using Demands.Services.Events.Domain;

namespace Demands.Services.Extensions
{
    public static class DomainEventServiceExtensions
    {
        public static async Task RaiseRolesChanged(this IDomainEventService self, OrgUnit orgUnit)
        {
            await self.Raise(new RolesChangedEvent
            {
                OrgUnit = orgUnit
            });
        }
    }
}
