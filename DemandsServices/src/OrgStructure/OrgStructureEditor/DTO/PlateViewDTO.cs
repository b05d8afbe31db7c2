namespace Demands.Services.OrgStructure.OrgStructureEditor.DTO;

/// <summary>A title with a subtitle under it.</summary>
public class PlateViewDTO
{
    public string Title { get; set; }

    public string Subtitle { get; set; }
}
