namespace Demands.Core.Model.Search;

/// <summary>
/// A kind of search token (a field of the index): its name in the index and the text shown to the
/// user. Definitions are equal when their names are equal, and a definition converts to its name,
/// so it can be compared with the definition name a token carries.
/// </summary>
public class TokenDefinition : IEquatable<TokenDefinition>
{
    public string Name { get; private set; }
    public string DisplayName { get; private set; }
    public string Description { get; private set; }

    public TokenDefinition(string name, string displayName, string description = null)
    {
        Name = name;
        DisplayName = displayName;
        Description = description;
    }

    public bool Equals(TokenDefinition other) =>
        other is not null && string.Equals(Name, other.Name, StringComparison.Ordinal);

    public override bool Equals(object obj) => obj is TokenDefinition other && Equals(other);

    public override int GetHashCode() => Name?.GetHashCode(StringComparison.Ordinal) ?? 0;

    public override string ToString() => Name;

    public static bool operator ==(TokenDefinition left, TokenDefinition right) =>
        left is null ? right is null : left.Equals(right);

    public static bool operator !=(TokenDefinition left, TokenDefinition right) => !(left == right);

    public static implicit operator string(TokenDefinition definition) => definition?.Name;
}
