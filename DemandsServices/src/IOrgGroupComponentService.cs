using Demands.Core.Model.Search;
using Demands.Core.Model.Organization.OrgGroups;

namespace Demands.Services;

public interface IOrgGroupComponentService
{
    Task<OrgGroupComposition> GetComposition(IReadOnlyCollection<OrgGroupComponent> components);

    /// <summary>
    /// Tokens of org structure components of the type matching the term, apart from those already
    /// chosen; with allowed token names, only tokens of those names.
    /// </summary>
    Task<List<TokenGroup>> SearchTokens(string term, OrgGroupComponentType type, IReadOnlyCollection<OrgToken> selectedTokens, IReadOnlySet<string> allowedTokenNames = null);
}
