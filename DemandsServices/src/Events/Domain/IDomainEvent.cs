namespace Demands.Services.Events.Domain;

/// <summary>Something that happened in the domain; handlers (<see cref="IHandles{T}"/>) react to it.</summary>
public interface IDomainEvent
{
}
