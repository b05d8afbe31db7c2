namespace Demands.Core.Model.Search;

/// <summary>
/// Suggested tokens of one definition, in the order they are offered.
/// </summary>
public class TokenGroup
{
    public TokenDefinition Definition { get; }
    public List<Token> Tokens { get; }

    /// <summary>The group's name (its definition's) and values, as the section view reads them.</summary>
    public string GroupName => Definition?.Name;
    public List<Token> Values => Tokens;

    public TokenGroup(TokenDefinition definition, IEnumerable<Token> tokens)
    {
        Definition = definition;
        Tokens = tokens?.ToList() ?? [];
    }
}
