namespace Demands.Services.OrgStructure.OrgStructureEditor.DTO;

/// <summary>
/// What the children of a tree item are, which also tells the client how the item is shown. Each
/// kind of children has a second name for the way the item shows: an org unit is shown collapsed
/// and opens into its structure; a top-level unit cannot be collapsed and shows its structure like
/// the root; a staff position shown expanded lists its line subordinates, or its functional ones
/// when shown without org units; a person with several positions lists them; the node of a
/// department's remaining staff lists the positions not assigned to a child unit.
/// </summary>
public enum TreeExpandBehavior
{
    RootOrgUnitStructure = 0,
    CannotExpand = RootOrgUnitStructure,

    OrgUnitStructure = 1,
    Collapsed = OrgUnitStructure,

    StaffPositionSubordinationStructure = 2,
    Expanded = StaffPositionSubordinationStructure,

    StaffPositionFunctionalSubordinationStructure = 3,
    ExpandedWithoutOrgUnits = StaffPositionFunctionalSubordinationStructure,

    PersonStaffPositions = 4,
    ExpandedWithoutChildren = PersonStaffPositions,

    PersonMainStaffPositionSubordinateStructure = 5,

    UnassignedPositions = 6,
    ExpandedWithoutOwnItems = UnassignedPositions
}
