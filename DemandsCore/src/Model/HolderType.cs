namespace Demands.Core.Model;

/// <summary>
/// Whose personal tag it is: the id in Tag.HolderId is a profile or an employee. Employee and
/// Person are two names of one value (the mobile service stores Employee, its converter checks Person).
/// </summary>
public enum HolderType
{
    Profile,
    Employee,
    Person = Employee
}
