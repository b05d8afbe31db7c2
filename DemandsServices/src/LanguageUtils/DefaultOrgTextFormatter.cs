/*
 * Builds Russian phrases naming org units: a genitive "от ..." source, accusative "в ..."
 * destinations, and lists of names grouped by organisation. The first two decline names through
 * the declension service in Decline. The grouping uses display names as they are. A null input
 * gives an empty string or an empty list.
 */
using Demands.Core;
using Demands.Core.Model.Organization;
using Demands.Services.LanguageUtils.Declensions;

namespace Demands.Services.LanguageUtils;

public class DefaultOrgTextFormatter : IOrgTextFormatter
{
    private readonly IDeclensionService _declension;

    public DefaultOrgTextFormatter(IDeclensionService declension)
    {
        _declension = declension;
    }

    public string GetGenetiveOrgUnitName(OrgUnit orgUnit) =>
        orgUnit == null ? string.Empty : "от " + Decline(orgUnit, DeclensionCase.Genitive);

    public string GetCombinedOrgUnitNames(IEnumerable<OrgUnit> orgUnits)
    {
        // Nulls and repeated units are dropped before declining, and each unit gets its own "в"
        // prefix.
        var names = (orgUnits ?? Enumerable.Empty<OrgUnit>())
            .Where(x => x != null)
            .Distinct()
            .Select(x => "в " + Decline(x, DeclensionCase.Accusative))
            .ToList();
        return string.Join(", ", names);
    }

    /// <summary>
    /// "Бухгалтерия, Отдел кадров" when all units are of one organisation; otherwise each line is
    /// prefixed with its organisation: "ООО Ромашка: Бухгалтерия, Отдел кадров".
    /// </summary>
    public List<string> GetOrgUnitNameGroups(IEnumerable<OrgUnit> orgUnits)
    {
        var groups = (orgUnits ?? Enumerable.Empty<OrgUnit>())
            .Where(x => x != null)
            .Distinct()
            .GroupBy(x => x.GetOrganization())
            .ToList();

        // With one organisation or none, no prefix is needed. A unit that is the organisation
        // itself is listed by its own name here, and a group whose names join to an empty string
        // is left out.
        if (groups.Count <= 1)
            return groups.Select(g => string.Join(", ", g.Select(x => x.DisplayName))).Where(x => x.Length > 0).ToList();

        return groups
            .Select(g =>
            {
                // The organisation's own unit is left out of its list. When it was the only
                // member, the line is just the organisation's name. Units without an organisation
                // are joined with no prefix.
                var units = g.Where(x => x != g.Key).Select(x => x.DisplayName).ToList();
                var organization = g.Key?.DisplayName;
                if (units.Count == 0)
                    return organization;
                return organization == null ? string.Join(", ", units) : $"{organization}: {string.Join(", ", units)}";
            })
            .ToList();
    }

    private string Decline(OrgUnit orgUnit, DeclensionCase declensionCase)
    {
        // Empty names return without calling the declension service. A null result from the
        // service falls back to the undeclined name.
        var name = orgUnit.DisplayName ?? string.Empty;
        if (name.Length == 0)
            return name;
        // If the service returns "Отдела кадров", the result is "отдела кадров". A start like
        // "ООО" keeps its case because its second letter is upper case too.
        var declined = _declension.Phrase(name, declensionCase) ?? name;
        // An org unit name keeps its own capital letters but not the capital at the start.
        return declined.Length > 1 && char.IsUpper(declined[0]) && !char.IsUpper(declined[1])
            ? char.ToLower(declined[0]) + declined[1..]
            : declined;
    }
}
