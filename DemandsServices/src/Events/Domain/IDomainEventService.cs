/*
 * Contract for raising a domain event of any type that implements IDomainEvent.
 */
using System.Threading.Tasks;

namespace Demands.Services.Events.Domain;

public interface IDomainEventService
{
    Task Raise<T>(T e) where T : IDomainEvent;
}
