using Demands.Core.Model.Search;

namespace Demands.Core.Model.Organization.OrgGroups;

/// <summary>
/// A search token of the org structure index, used to describe org group components.
/// </summary>
public class OrgToken : Token
{
    public OrgToken(long id, TokenDefinition definition, bool isNegative, string text)
        : base(id, definition, isNegative, text)
    {
    }
}
