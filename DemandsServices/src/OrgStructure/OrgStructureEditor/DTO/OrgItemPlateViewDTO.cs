namespace Demands.Services.OrgStructure.OrgStructureEditor.DTO;

/// <summary>A plate that leads to an object of the org structure.</summary>
public class OrgItemPlateViewDTO
{
    public OrgItemViewDTO OrgItem { get; set; }

    public PlateViewDTO Plate { get; set; }
}
