using System.Text.RegularExpressions;

namespace Demands.Core.Model.DocumentTypes;

/// <summary>
/// Number of a document, written "YYM.N": two digits of the year, the month (1 to 12, without a
/// leading zero for 1-9 or with one), a dot and a sequence of 1 to 6 digits, e.g. "2412.345" or
/// "245.17". Two numbers are equal when their text is equal.
/// </summary>
public sealed class DocumentNumber : IEquatable<DocumentNumber>
{
    private const string Pattern = @"\d\d((0[1-9]?)|(1[0-2]?))\.\d{1,6}";

    private static readonly Regex ExactRegex = new("^" + Pattern + "$", RegexOptions.Compiled);

    /// <summary>Finds numbers inside text; a number glued to other digits or letters is not one.</summary>
    private static readonly Regex SearchRegex = new(@"(?<![\d.])" + Pattern + @"(?!\d)", RegexOptions.Compiled);

    public DocumentNumber(string prefix, int value)
    {
        if (!ExactRegex.IsMatch($"{prefix}.{value}"))
            throw new FormatException($"'{prefix}.{value}' is not a document number");
        Prefix = prefix;
        Value = value;
        _text = $"{prefix}.{value}";
    }

    private DocumentNumber(string text, string prefix, int value)
    {
        _text = text;
        Prefix = prefix;
        Value = value;
    }

    /// <summary>The number as written, leading zeros of the sequence included.</summary>
    private readonly string _text;

    /// <summary>Year and month part, before the dot.</summary>
    public string Prefix { get; }

    /// <summary>Sequence number within the prefix, after the dot.</summary>
    public int Value { get; }

    /// <summary>Parses a number that must match the format exactly; null or empty text gives null.</summary>
    public static DocumentNumber ParseExact(string text)
    {
        if (string.IsNullOrEmpty(text))
            return null;
        if (!ExactRegex.IsMatch(text))
            throw new FormatException($"'{text}' is not a document number");
        var dot = text.IndexOf('.');
        return new DocumentNumber(text, text[..dot], int.Parse(text[(dot + 1)..]));
    }

    /// <summary>All document numbers found in the text, in order of appearance.</summary>
    public static List<Match> FindAllMatches(string text)
        => string.IsNullOrEmpty(text) ? new List<Match>() : SearchRegex.Matches(text).ToList();

    public override string ToString() => _text;

    public bool Equals(DocumentNumber other) => other is not null && ToString() == other.ToString();

    public override bool Equals(object obj) => Equals(obj as DocumentNumber);

    public override int GetHashCode() => ToString().GetHashCode();

    public static bool operator ==(DocumentNumber left, DocumentNumber right) => left?.Equals(right) ?? right is null;

    public static bool operator !=(DocumentNumber left, DocumentNumber right) => !(left == right);
}
