namespace Demands.Services.OrgStructure.OrgStructureEditor.DTO;

/// <summary>Points at an object of the org structure: its id and kind.</summary>
public class OrgItemViewDTO
{
    public Guid Id { get; set; }

    public OrgItemType Type { get; set; }
}
