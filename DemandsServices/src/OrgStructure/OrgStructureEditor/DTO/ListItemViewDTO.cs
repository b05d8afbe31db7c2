namespace Demands.Services.OrgStructure.OrgStructureEditor.DTO;

/// <summary>An item of a list of people and units (favourites): picture, plates and the object.</summary>
public class ListItemViewDTO
{
    public string ImageUrl { get; set; }

    /// <summary>Text shown instead of the picture (initials, unit number).</summary>
    public string ImageText { get; set; }

    public OrgItemViewDTO OrgItem { get; set; }

    public List<PlateViewDTO> PlateRow { get; set; } = new();
}
