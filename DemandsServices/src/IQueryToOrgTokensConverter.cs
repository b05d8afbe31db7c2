using Cyriren.SearchEngine;
using Demands.Core.Model.Organization.OrgGroups;

namespace Demands.Services;

/// <summary>Turns a search query into the org-structure tokens it matches.</summary>
public interface IQueryToOrgTokensConverter
{
    Task<List<OrgToken>> GetTokens(Query query, global::OrgStructure.Model.Organization organization);
}
