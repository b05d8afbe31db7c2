using Demands.Core.Model.Search;
using Demands.Core.Model.Organization.OrgGroups;

namespace Demands.Core.Data.Interfaces;

/// <summary>
/// Makes tokens of the org structure search (org group components).
/// </summary>
public interface IOrgTokenFactory
{
    OrgToken Create<T>(TokenDefinition definition, T value, bool isNegative, string text) where T : struct, Enum;
    OrgToken Create(TokenDefinition definition, bool? value, bool isNegative, string text);
}
