namespace Demands.Core.Model.Search;

/// <summary>
/// A search chip: a value id within the index field named by <see cref="Definition"/>, optionally
/// negated, with the text shown to the user.
/// </summary>
public interface IToken
{
    long Id { get; }

    /// <summary>Name of the token definition (index field).</summary>
    string Definition { get; }

    bool IsNegative { get; }

    string Text { get; }
}
