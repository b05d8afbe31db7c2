using System.Globalization;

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

    /// <summary>
    /// The token as saved search queries send it back (see <see cref="Token(string, string)"/>): the
    /// value id, with "!" before it for a negative token and the text after ':'.
    /// </summary>
    public string Value => FormatValue(Id, IsNegative, Text);

    public Token(long id, TokenDefinition definition, bool isNegative, string text)
    {
        Id = id;
        Definition = definition;
        IsNegative = isNegative;
        Text = text;
    }

    /// <summary>
    /// A token given by definition name and <see cref="Value"/>, as saved search queries send them.
    /// A value of a number alone gives that id shown as the number; an empty name gives a token
    /// without definition; a value that is not a number gives id 0.
    /// </summary>
    public Token(string definition, string value)
        : this(definition, ParseValue(value))
    {
    }

    private Token(string definition, (long Id, bool IsNegative, string Text) value)
        : this(value.Id, string.IsNullOrEmpty(definition) ? null : new TokenDefinition(definition, definition), value.IsNegative, value.Text)
    {
    }

    /// <summary>The <see cref="Value"/> of a token of this id, negation and text.</summary>
    public static string FormatValue(long id, bool isNegative, string text) =>
        $"{(isNegative ? "!" : "")}{id.ToString(CultureInfo.InvariantCulture)}:{text}";

    private static (long Id, bool IsNegative, string Text) ParseValue(string value)
    {
        value ??= "";
        var isNegative = value.StartsWith('!');
        var rest = isNegative ? value[1..] : value;
        var separator = rest.IndexOf(':');
        var number = separator < 0 ? rest : rest[..separator];
        var id = long.TryParse(number, NumberStyles.Integer, CultureInfo.InvariantCulture, out var parsed) ? parsed : 0;
        return (id, isNegative, separator < 0 ? rest : rest[(separator + 1)..]);
    }

    public bool Equals(Token other) =>
        other is not null && Id == other.Id && IsNegative == other.IsNegative && Definition == other.Definition;

    public override bool Equals(object obj) => obj is Token other && Equals(other);

    public override int GetHashCode() => HashCode.Combine(Id, IsNegative, Definition);

    public override string ToString() => $"{(IsNegative ? "-" : "")}{Definition?.Name}:{Id} ({Text})";
}
