namespace Demands.Core.Model.Search;

/// <summary>
/// A search token of a definition. Two tokens are equal when they have the same definition, value
/// id and negation; the text is only what the user sees.
/// </summary>
public class Token : IToken, IEquatable<Token>
{
    public long Id { get; }
    public TokenDefinition Definition { get; }
    public bool IsNegative { get; }
    public string Text { get; }

    string IToken.Definition => Definition?.Name;

    /// <summary>The definition name, as saved search queries send it.</summary>
    public string Name => Definition?.Name;

    /// <summary>The value id as text, as saved search queries send it.</summary>
    public string Value => Id.ToString(System.Globalization.CultureInfo.InvariantCulture);

    public Token(long id, TokenDefinition definition, bool isNegative, string text)
    {
        Id = id;
        Definition = definition;
        IsNegative = isNegative;
        Text = text;
    }

    /// <summary>
    /// A token given by definition name and value id (as text), as saved search queries send them.
    /// An empty name gives a token without definition; a value that is not a number gives id 0.
    /// </summary>
    public Token(string definition, string value)
        : this(long.TryParse(value, out var id) ? id : 0, definition, value)
    {
    }

    /// <summary>A token given by definition name and value id.</summary>
    public Token(string definition, long value)
        : this(value, definition, value.ToString(System.Globalization.CultureInfo.InvariantCulture))
    {
    }

    private Token(long id, string definition, string text)
        : this(id, string.IsNullOrEmpty(definition) ? null : new TokenDefinition(definition, definition), false, text)
    {
    }

    public bool Equals(Token other) =>
        other is not null && Id == other.Id && IsNegative == other.IsNegative && Definition == other.Definition;

    public override bool Equals(object obj) => obj is Token other && Equals(other);

    public override int GetHashCode() => HashCode.Combine(Id, IsNegative, Definition);

    public override string ToString() => $"{(IsNegative ? "-" : "")}{Definition?.Name}:{Id} ({Text})";
}
