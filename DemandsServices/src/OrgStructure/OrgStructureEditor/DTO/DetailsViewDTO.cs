namespace Demands.Services.OrgStructure.OrgStructureEditor.DTO;

/// <summary>Details card of an object of the org structure (a person, unit or staff position).</summary>
public abstract class DetailsViewDTO
{
    public string Title { get; set; }

    public OrgItemViewDTO OrgItem { get; set; }

    public bool IsInFavorites { get; set; }
}
