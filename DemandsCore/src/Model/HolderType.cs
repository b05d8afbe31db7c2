namespace Demands.Core.Model;

/// <summary>Whose personal tag it is: the id in Tag.HolderId is a profile, an employee or a person.</summary>
public enum HolderType
{
    Profile,
    Employee,
    Person
}
