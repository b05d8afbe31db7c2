namespace Demands.Services.OrgStructure.OrgStructureEditor.DTO;

/// <summary>Kind of an object of the org structure tree.</summary>
public enum OrgItemType
{
    OrgUnit,
    StaffPosition,
    Person
}
