namespace Demands.Services.OrgStructure.OrgStructureEditor.DTO;

/// <summary>Plates shown side by side in one row.</summary>
public class PlateRowViewDTO
{
    public List<PlateViewDTO> Value { get; set; } = new();
}
