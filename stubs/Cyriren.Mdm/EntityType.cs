// Stand-in for Cyriren.Mdm: how a model type is named in the master-data service and how its id is read.
namespace Cyriren.Mdm;

public class EntityType
{
    public string TypeName { get; set; }
    public Func<object, Guid> GetEntityIdDelegate { get; set; }
}

public interface IMdmEntityTypeResolver
{
    /// <summary>Null when the resolver does not know the type.</summary>
    EntityType GetEntityType(Type objectType);
}
