// Stands in for OrgStructure (OrgStructure.Contracts.DTO), the wire contracts of the org-structure service, which no package registry serves.
namespace OrgStructure.Contracts.DTO;

/// <summary>
/// The whole organisation as the org-structure service hands it out, and as an organisation file
/// for <c>LoadFromFile</c> holds it (JSON, camelCase names, enums by name, dates ISO 8601).
/// Objects refer to each other by id.
/// </summary>
public class OrganizationDTO
{
    public List<OrgUnitDTO> OrgUnits { get; set; } = new();
    public List<StaffPositionDTO> StaffPositions { get; set; } = new();
    public List<PersonDTO> People { get; set; } = new();
    public List<AppointmentDTO> Appointments { get; set; } = new();
    public List<SubstitutionDTO> Substitutions { get; set; } = new();
    public List<ProcurationDTO> Procurations { get; set; } = new();
    public List<RelationTypeDTO> RelationTypes { get; set; } = new();
    public List<RelationDTO> Relations { get; set; } = new();
    public List<SpecialDayDTO> SpecialDays { get; set; } = new();
}
