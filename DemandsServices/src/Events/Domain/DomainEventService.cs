/*
 * Dispatches a domain event to every handler registered for its type. Raise gets all IHandles<T>
 * instances from the static Service locator, then awaits each handler's HandleAsync in turn.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Demands.Core;

namespace Demands.Services.Events.Domain
{
    public class DomainEventService : IDomainEventService
    {
        public async Task Raise<T>(T e) where T : IDomainEvent
        {
            var handlers = GetEventHandlers<T>();
            await RunEventHandlersAsync(handlers, e);
        }

        private IEnumerable<IHandles<T>> GetEventHandlers<T>() where T : IDomainEvent
        {
            return Service<IHandles<T>>.GetAllInstances();
        }

        private async Task RunEventHandlersAsync<T>(IEnumerable<IHandles<T>> handlers, T e) where T : IDomainEvent
        {
            // Handlers run one after another, not concurrently. An exception from one handler ends
            // the loop, so the remaining handlers are skipped.
            foreach (var handler in handlers)
            {
                await handler.HandleAsync(e);
            }
        }
    }
}
