namespace Demands.Core.Model;

/// <summary>
/// Base of the model objects that have their own identity. Two entities of the same type are equal
/// when their ids are equal.
/// </summary>
public abstract class Entity
{
    public Guid Id { get; set; }

    public override bool Equals(object obj) =>
        obj is Entity other && other.GetType() == GetType() && other.Id == Id;

    public override int GetHashCode() => HashCode.Combine(GetType(), Id);
}
