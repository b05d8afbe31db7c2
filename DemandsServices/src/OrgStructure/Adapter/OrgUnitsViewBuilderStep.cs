/*
 * Builds the view's org units in two passes: the first creates every unit and the second links
 * parents and children by id, so the order of units in the source does not matter. It then chooses
 * the root and the list of organisations; an organisation with no units stops the build with an
 * exception.
 */
using Demands.Services.OrgStructure.Exceptions;
using OrgUnit = Demands.Core.Model.Organization.OrgUnit;
using OrgUnitLevel = Demands.Core.Model.Organization.OrgUnitLevel;

namespace Demands.Services.OrgStructure.Adapter;

/// <summary>
/// Makes the org units of the view and links them into the tree; picks the root and the
/// organisations (legal entities).
/// </summary>
public class OrgUnitsViewBuilderStep : DemandsOrganizationViewBuilderStep
{
    public override Task Execute(DemandsOrganizationViewBuilderContext context)
    {
        var organization = context.Organization;
        var view = context.View;
        if (organization.OrgUnits.Count == 0)
            throw new EmptyOrgStructureException("The org structure has no org units");

        foreach (var source in organization.OrgUnits)
        {
            // Number is trimmed; a null number stays null.
            view.OrgUnits[source.Id] = new OrgUnit
            {
                Id = source.Id,
                Name = source.Name,
                Description = source.FullName,
                Type = source.Type,
                Level = source.Level.Convert(),
                Number = source.Number?.Trim(),
                Inn = source.Inn,
                Kpp = source.Kpp,
                Ogrn = source.Ogrn,
                IsDeleted = source.IsDeleted
            };
        }

        // The indexers throw KeyNotFoundException if a parent or child is not among the
        // structure's org units.
        foreach (var source in organization.OrgUnits)
        {
            var orgUnit = view.OrgUnits[source.Id];
            orgUnit.HiLevelOrgUnit = source.ParentOrgUnit == null ? null : view.OrgUnits[source.ParentOrgUnit.Id];
            orgUnit.ChildOrgUnits = source.ChildOrgUnits.Select(x => view.OrgUnits[x.Id]).ToList();
        }

        // Deleted units are never chosen as the root. A root of Level None is preferred; otherwise
        // the first parentless unit in dictionary order is used.
        var roots = view.OrgUnits.Values.Where(x => x.HiLevelOrgUnit == null && !x.IsDeleted).ToList();
        view.RootOrgUnit = roots.FirstOrDefault(x => x.Level == OrgUnitLevel.None) ?? roots.FirstOrDefault();
        // Organisations are taken from the whole tree, not only the roots; deleted ones are
        // excluded.
        view.Organizations = view.OrgUnits.Values.Where(x => x.IsOrganization && !x.IsDeleted).ToList();

        return Task.CompletedTask;
    }
}
