/*
 * Serves the read side of the org-structure editor: a lazily expanded tree of org units, staff
 * positions and people, plus detail cards, favourites and the organisation stamp. GetOrgTree picks
 * the root unit and fills its first level. Deeper levels come from GetChildren, which dispatches
 * on each node's ExpandBehavior to a private builder and then drops org-unit nodes that hold no
 * people. The builders read the shared Organization model through Org and order units by the
 * configured OrganizationSortingMode. Favourites act on the current user's Person record, resolved
 * through IUserService.
 */
using Demands.Application.View.DTO;
using Demands.Core;
using Demands.Core.Configurations;
using Demands.Core.Model;
using Demands.Services.OrgStructure.OrgStructureEditor.DTO;
using Demands.Services.Public;
using OrgStructure.Model;

namespace Demands.Services.OrgStructure.OrgStructureEditor;

public class OrgStructureViewService(OrgStructureConfiguration config) : IOrgStructureViewService
{
    /// <summary>
    /// Fetched again on every access, so each call sees whatever OrgStructureOrganization.Get
    /// returns at that moment.
    /// </summary>
    public Organization Org => OrgStructureOrganization.Get();

    /// <summary>
    /// Looked up by the current user's RealEmployeeId on each access.
    /// </summary>
    private Person User => Org.People[Service<IUserService>.GetInstance().User.RealEmployeeId];

    public TreeItemViewDTO GetOrgTree()
    {
        // The root is the first non-deleted unit at level 0; First throws if there is none.
        var root = Org.OrgUnits.First(x => !x.IsDeleted && x.Level == 0).ToTreeItemDTO();
        root.Children = GetChildren(root);
        return root;
    }

    public List<TreeItemViewDTO> GetChildren(TreeItemViewDTO item)
    {
        var children = item.ExpandBehavior switch
        {
            TreeExpandBehavior.RootOrgUnitStructure => GetRootOrgUnitStructure(item),
            TreeExpandBehavior.OrgUnitStructure => GetOrgUnitStructure(item),
            TreeExpandBehavior.StaffPositionFunctionalSubordinationStructure =>
                GetStaffPositionFunctionalSubordination(item),
            TreeExpandBehavior.StaffPositionSubordinationStructure => GetStaffPositionSubordination(item),
            TreeExpandBehavior.PersonStaffPositions => GetPersonStaffPositions(item),
            TreeExpandBehavior.PersonMainStaffPositionSubordinateStructure => GetPersonMainStaffPositionSubordination (item),
            TreeExpandBehavior.UnassignedPositions => GetUnassignedOrgUnitStaff(item),
            _ => throw new ArgumentOutOfRangeException(item.ExpandBehavior.ToString())
        };

        // Only org-unit nodes are filtered. Staff-position and person nodes pass through even when
        // vacant or empty.
        return children
            .Where(treeItem => treeItem.OrgItem.Type != OrgItemType.OrgUnit ||
                               Org.OrgUnits[treeItem.OrgItem.Id].GetAllPersons().Any())
            .ToList();
    }

    private List<TreeItemViewDTO> GetUnassignedOrgUnitStaff(TreeItemViewDTO item)
    {
        return Org.OrgUnits[item.OrgItem.Id].GetUnassignedOrgUnitStaff().OrderBy(x => x.GetAppointedPerson().GetFullName())
            .Select(x => x.ToTreeItemDTO(SubordinationType.Functional)).ToList();
    }

    private List<TreeItemViewDTO> GetOrgUnitStructure(TreeItemViewDTO item)
    {
        var orgUnit = Org.OrgUnits[item.OrgItem.Id];
        List<TreeItemViewDTO> children;
        
        // In a department, unassigned staff is taken out of the direct staff list and shown under
        // its own grouping node, added further down.
        var staffPositions = orgUnit.Level != OrgUnitLevel.Department
            ? orgUnit.StaffPositions
            : orgUnit.StaffPositions.Except(orgUnit.GetUnassignedOrgUnitStaff()); 
        
        var staff = staffPositions
            .Where(x => x.GetAppointedPerson() != null)
            .OrderByDescending(x => x.IsChief).ThenBy(x => x.GetAppointedPerson().GetFullName())
            .Select(x => x.ToTreeItemDTO(SubordinationType.Functional)).ToList();

        // Deleted child units never appear.
        children = orgUnit.ChildOrgUnits.Where(x => !x.IsDeleted).OrderByDefault(config.OrganizationSortingMode).Select(x => x.ToTreeItemDTO())
            .ToList();
        
        if (orgUnit.Level == OrgUnitLevel.Department && orgUnit.GetUnassignedOrgUnitStaff().Any())
        {
            // The grouping node is added only when at least one unassigned position exists, so no
            // empty group is shown.
            children.Add(orgUnit.ToUnassignedOrgUnitStaffTreeItemDTO());
        }
        
        // Union yields staff first, then child units, in the order built above, and skips any
        // element equal to one already yielded.
        return staff.Union(children).ToList();
    }

    /// <summary>
    /// Same as GetOrgUnitStructure except that the root never splits off unassigned staff.
    /// </summary>
    private List<TreeItemViewDTO> GetRootOrgUnitStructure(TreeItemViewDTO item)
    {
        var orgUnit = Org.OrgUnits[item.OrgItem.Id];
        var staff = orgUnit.StaffPositions
            .Where(x => x.GetAppointedPerson() != null)
            .OrderByDescending(x => x.IsChief).ThenBy(x => x.GetAppointedPerson().GetFullName())
            .Select(x => x.ToTreeItemDTO(SubordinationType.Functional)).ToList();

        var children = orgUnit.ChildOrgUnits.Where(x => !x.IsDeleted).OrderByDefault(config.OrganizationSortingMode).Select(x => x.ToTreeItemDTO())
            .ToList();

        return staff.Union(children).ToList();
    }

    private List<TreeItemViewDTO> GetStaffPositionFunctionalSubordination(TreeItemViewDTO item)
    {
        var staffPosition = Org.StaffPositions.FindStaffPosition(item.OrgItem.Id);
        return GetStaffPositionSubordination(staffPosition, SubordinationType.Functional);
    }

    private List<TreeItemViewDTO> GetStaffPositionSubordination(TreeItemViewDTO item)
    {
        var staffPosition = Org.StaffPositions.FindStaffPosition(item.OrgItem.Id);
        return GetStaffPositionSubordination(staffPosition, SubordinationType.Line);
    }

    private List<TreeItemViewDTO> GetPersonMainStaffPositionSubordination(TreeItemViewDTO item)
    {
        var person = Org.People[item.OrgItem.Id];
        // A fired person's main position is not walked, so the node expands to an empty list.
        return person.IsFired()
            ? new List<TreeItemViewDTO>()
            : GetStaffPositionSubordination(person.MainAppointment.StaffPosition, SubordinationType.Line);
    }

    private List<TreeItemViewDTO> GetStaffPositionSubordination(StaffPosition staffPosition,
        SubordinationType subordinationType)
    {
        var staffUnits = staffPosition.GetDirectSubordinates(subordinationType);
        var orgUnits = staffPosition.GetDirectOrgUnitSubordinates(subordinationType).ToHashSet();
        
        // Removing the position's own unit and all its ancestors keeps the expansion from listing
        // a unit that already encloses this position.
        orgUnits.Remove(staffPosition.OrgUnit);
        orgUnits.RemoveRange(staffPosition.OrgUnit.GetAllParentOrgUnits());

        // Subordinate positions are sorted by appointed person's name; a subordinate without
        // one sorts ahead of named ones.
        return staffUnits.OrderByDescending(x => x.IsChief).ThenBy(x => x.GetAppointedPerson()?.GetFullName())
            .Select(x => x.ToTreeItemDTO(SubordinationType.Functional)).Union(orgUnits.Where(x => !x.IsDeleted).OrderByDefault(config.OrganizationSortingMode).Select(x => x.ToTreeItemDTO()))
            .ToList();
    }

    private List<TreeItemViewDTO> GetPersonStaffPositions(TreeItemViewDTO item)
    {
        var person = Org.People[item.OrgItem.Id];
        // Sorting on a bool with OrderByDescending puts the main appointment first; the stable
        // sort keeps the others in their original order.
        return person.GetActiveAppointments().OrderByDescending(x => x == person.MainAppointment).Select(x => x.StaffPosition.ToTreeItemDTO(SubordinationType.Line)).ToList();
    }

    public DetailsViewDTO GetPersonDetails(Guid personId)
    {
        return Org.People[personId].ToDetailsViewDTO();
    }

    /// <summary>
    /// Returns null for a vacant position instead of throwing.
    /// </summary>
    public DetailsViewDTO GetPersonDetailsByStaffPosition(Guid staffPositionId)
    {
        var staffPosition = Org.StaffPositions.FindStaffPosition(staffPositionId);
        var person = staffPosition.GetAppointedPerson();

        if (person is null)
        {
            return null;
        }

        return person.ToDetailsViewDTO();
    }

    public DetailsViewDTO GetOrgUnitDetails(Guid orgUnitId)
    {
        return Org.OrgUnits[orgUnitId].ToDetailsViewDTO();
    }

    /// <summary>
    /// Unlike the person lookups, an unknown id here raises EntityNotFoundException rather than
    /// failing inside a collection lookup.
    /// </summary>
    public DetailsViewDTO GetStaffPositionDetails(Guid staffPositionId)
    {
        var staffPosition = Org.StaffPositions.FindStaffPosition(staffPositionId);
        if (staffPosition is null)
        {
            throw new Services.Exceptions.EntityNotFoundException("Штатная единица не найдена");
        }

        return staffPosition.ToDetailsViewDTO();
    }

    public List<ListItemViewDTO> GetFavorites()
    {
        // Favourite people come before favourite units in the result.
        return User.FavoritePeople.Select(x => x.ToListItemViewDTO())
            .Union(User.FavoriteOrgUnits.Select(x => x.ToListItemViewDTO())).ToList();
    }

    /// <summary>
    /// Only Person and OrgUnit items can be favourited; any other type throws
    /// ArgumentOutOfRangeException before the user record is touched.
    /// </summary>
    public async Task AddToFavorites(OrgItemViewDTO orgItem)
    {
        switch (orgItem.Type)
        {
            case OrgItemType.Person:
                await User.AddToFavorite(Org.People[orgItem.Id]);
                break;

            case OrgItemType.OrgUnit:
                await User.AddToFavorite(Org.OrgUnits[orgItem.Id]);
                break;

            default:
                throw new ArgumentOutOfRangeException(orgItem.Type.ToString());
        }
    }

    /// <summary>
    /// Mirrors AddToFavorites and uses the same type dispatch.
    /// </summary>
    public async Task RemoveFromFavorites(OrgItemViewDTO orgItem)
    {
        switch (orgItem.Type)
        {
            case OrgItemType.Person:
                await User.RemoveFromFavorite(Org.People[orgItem.Id]);
                break;

            case OrgItemType.OrgUnit:
                await User.RemoveFromFavorite(Org.OrgUnits[orgItem.Id]);
                break;

            default:
                throw new ArgumentOutOfRangeException(orgItem.Type.ToString());
        }
    }

    public OrganizationStampViewDTO GetOrganizationStamp()
    {
        var orgUnitService = Service<IOrgUnitService>.GetInstance();
        // The short name comes from IOrgUnitService's root, not from the Org tree root that
        // GetOrgTree uses.
        var rootOu = orgUnitService.GetRoot();
        var result = new OrganizationStampViewDTO
        {
            Base64Value = WellKnown.OrganizationStamp.ViewBase64Value,
            OrganizationShortName = rootOu.Name
        };

        return result;
    }
}
