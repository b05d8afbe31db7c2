namespace Demands.Services.OrgStructure.OrgStructureEditor.DTO;

/// <summary>Details card of an org unit.</summary>
public class OrgUnitDetailsViewDTO : DetailsViewDTO
{
    public string Name { get; set; }

    public string Description { get; set; }

    public OrgItemPlateViewDTO ParentOrgUnit { get; set; }

    public OrgItemPlateViewDTO Chief { get; set; }

    /// <summary>The unit is not a group inside a higher-level unit.</summary>
    public bool IsIndependent { get; set; }

    public List<PlateRowViewDTO> Supervisions { get; set; } = new();
}
