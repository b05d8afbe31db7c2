namespace Demands.Services.OrgStructure.OrgStructureEditor.DTO;

/// <summary>Details card of a staff position.</summary>
public class StaffPositionDetailsViewDTO : DetailsViewDTO
{
    public string PostName { get; set; }

    public string OrgUnitName { get; set; }

    /// <summary>The person holding the position; null while it is vacant.</summary>
    public Guid? PersonId { get; set; }

    public List<PlateRowViewDTO> Supervisions { get; set; } = new();

    public List<PlateRowViewDTO> Subordinates { get; set; } = new();
}
