using Demands.Core.Model.Search;

namespace Demands.Core.Model.Organization.OrgGroups;

/// <summary>
/// Suggested org structure tokens of one definition.
/// </summary>
public class OrgTokenGroup
{
    public OrgTokenGroup(TokenDefinition definition, IEnumerable<OrgToken> tokens)
    {
        Definition = definition;
        Tokens = tokens?.ToList() ?? new List<OrgToken>();
    }

    public TokenDefinition Definition { get; }

    public List<OrgToken> Tokens { get; }
}
