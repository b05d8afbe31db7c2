namespace Demands.Core.Model.Organization;

/// <summary>
/// A named person: the parts of a full name.
/// </summary>
public interface IPerson
{
    string FirstName { get; }
    string MiddleName { get; }
    string LastName { get; }

    /// <summary>"Last First Middle", empty parts skipped.</summary>
    string GetFullName();
}
