// Stand-in for Cyriren.Mdm (the maker's master-data client): an entity of a master-data registry,
// with the version that was asked for and the entity's actual (latest) version.
namespace Cyriren.Mdm;

public class Entity<T>
{
    /// <summary>Id of the entity (the model id), the same for all its versions.</summary>
    public Guid Id { get; set; }

    /// <summary>The version asked for (the actual one when none was named).</summary>
    public EntityVersion<T> Version { get; set; }

    public EntityVersion<T> ActualVersion { get; set; }
}

public class EntityVersion<T>
{
    public Guid Id { get; set; }
    public T Model { get; set; }
}
