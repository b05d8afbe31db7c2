namespace Demands.Services.OrgStructure.OrgStructureEditor.DTO;

/// <summary>Details card of a person.</summary>
public class PersonDetailsViewDTO : DetailsViewDTO
{
    public string Subtitle { get; set; }

    public string ImageUrl { get; set; }

    public string ImageText { get; set; }

    /// <summary>Absence note (current vacation); null when the person is in.</summary>
    public PlateViewDTO NoteSticker { get; set; }

    public List<InformationItemViewDTO> Information { get; set; } = new();

    public OrgItemPlateViewDTO MainAppointment { get; set; }

    public List<OrgItemPlateViewDTO> PartTimeAppointments { get; set; } = new();

    public List<OrgItemPlateViewDTO> Secretaries { get; set; } = new();

    public List<OrgItemPlateViewDTO> Substitutors { get; set; } = new();
}
