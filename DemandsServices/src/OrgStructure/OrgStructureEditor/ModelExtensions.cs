/*
 * Sorting and filtering helpers for org units in the structure editor. OrderByDefault is a chain
 * of sort keys, and GetOrderByTypeOrgUnitWeight supplies one of them, a rank for each unit type.
 */
using Demands.Core.Configurations;
using Demands.Core.Model.Organization;
using OrgStructure.Model;
using OrgUnit = OrgStructure.Model.OrgUnit;

namespace Demands.Services.OrgStructure.OrgStructureEditor;

static class ModelExtensions
{
    /// <summary>
    /// Keeps positions that have an appointed person and are not manager positions. The list is
    /// new, but the positions in it are the unit's own.
    /// </summary>
    internal static List<StaffPosition> GetUnassignedOrgUnitStaff(this OrgUnit self) =>
        self.StaffPositions
            .Where(x => x.GetAppointedPerson() != null)
            .Where(x => !x.IsManager)
            .ToList();

    /// <summary>
    /// Sort keys in priority order. First is Level. Next comes child count, descending, used only
    /// in ByChildrenCount mode and only for Organization units; in every other case this key is 0.
    /// Units with a Number come before those without, then the type rank applies. Then the number
    /// is compared as an integer: numbers "2", "10" and "A" sort as 2, 10, and then "A", because
    /// "A" does not parse and becomes int.MaxValue. Name breaks the remaining ties.
    /// </summary>
    internal static IOrderedEnumerable<OrgUnit> OrderByDefault(this IEnumerable<OrgUnit> self,
        OrganizationSortingMode sortingMode = OrganizationSortingMode.Default) =>
        self
            .OrderBy(x => x.Level)
            .ThenByDescending(x =>
                sortingMode == OrganizationSortingMode.ByChildrenCount && x.Type == OrgUnitType.Organization
                    ? x.ChildOrgUnits.Count
                    : 0)
            .ThenByDescending(x => x.Number != null)
            .ThenBy(GetOrderByTypeOrgUnitWeight)
            .ThenBy(x => int.TryParse(x.Number, out int number) ? number : int.MaxValue)
            .ThenBy(x => x.Name);

    /// <summary>
    /// Lower weight sorts first. Department and Bureau share a rank, and any type not listed here
    /// sorts last with 5.
    /// </summary>
    private static int GetOrderByTypeOrgUnitWeight(OrgUnit orgUnit)
    {
        if (orgUnit.Type == OrgUnitType.Organization) return 0;
        if (orgUnit.Type == OrgUnitType.Administration) return 1;
        if (orgUnit.Type == OrgUnitType.Department
            || orgUnit.Type == OrgUnitType.Bureau) return 2;
        if (orgUnit.Type == OrgUnitType.Workshop) return 3;
        if (orgUnit.Type == OrgUnitType.Group) return 4;
        return 5;
    }
}
