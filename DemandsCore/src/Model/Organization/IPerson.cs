namespace Demands.Core.Model.Organization;

/// <summary>
/// A named person: the parts of a full name.
/// </summary>
public interface IPerson
{
    string MiddleName { get; }

    /// <summary>"Last First Middle", empty parts skipped.</summary>
    string GetFullName();
}
