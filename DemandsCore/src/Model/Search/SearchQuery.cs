using Demands.Core.Model.Organization;

namespace Demands.Core.Model.Search;

/// <summary>
/// A saved search of an employee: a named set of tokens.
/// </summary>
public class SearchQuery
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public HashSet<Token> Tokens { get; set; } = [];
    public DateTime CreateTime { get; set; }
    public Employee Employee { get; set; }
}
