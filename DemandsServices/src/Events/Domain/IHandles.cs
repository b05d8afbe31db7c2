/*
 * Handler contract for one domain event type; contravariance lets a handler of a base event type
 * serve derived events.
 */
using System.Threading.Tasks;

namespace Demands.Services.Events.Domain;

public interface IHandles<in T> where T : IDomainEvent
{
    Task HandleAsync(T e);
}
