// Stand-in for Cyriren.Mdm: callbacks for entities created, updated and deleted in a registry.
namespace Cyriren.Mdm;

public class MdmEventsHandler<T>
{
    public Func<Entity<T>, CancellationToken, Task> OnCreated { get; }
    public Func<Entity<T>, CancellationToken, Task> OnUpdated { get; }
    public Func<Guid, CancellationToken, Task> OnDeleted { get; }

    public MdmEventsHandler(
        Func<Entity<T>, CancellationToken, Task> onCreated,
        Func<Entity<T>, CancellationToken, Task> onUpdated,
        Func<Guid, CancellationToken, Task> onDeleted = null)
    {
        OnCreated = onCreated;
        OnUpdated = onUpdated;
        OnDeleted = onDeleted;
    }
}
