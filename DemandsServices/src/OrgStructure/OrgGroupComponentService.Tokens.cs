using Demands.Core.Model.Organization.OrgGroups;
using Demands.Core.Model.Search;

namespace Demands.Services.OrgStructure;

public partial class OrgGroupComponentService
{
    /// <summary>The found org tokens as plain token groups, for callers through the interface.</summary>
    async Task<List<TokenGroup>> IOrgGroupComponentService.SearchTokens(
        string term,
        OrgGroupComponentType type,
        IReadOnlyCollection<OrgToken> selectedTokens,
        IReadOnlySet<string> allowedTokenNames)
        => (await SearchTokens(term, type, selectedTokens ?? Array.Empty<OrgToken>(), allowedTokenNames))
            .Select(x => new TokenGroup(x.Definition, x.Tokens))
            .ToList();
}
