// Stands in for OrgStructure (OrgStructure.Contracts.DTO), the wire contracts of the org-structure service, which no package registry serves.
namespace OrgStructure.Contracts.DTO;

public class PersonDTO
{
    public Guid Id { get; set; }
    public string ExternalId { get; set; }
    public string FirstName { get; set; }
    public string MiddleName { get; set; }
    public string LastName { get; set; }
    public string Gender { get; set; }
    public string Email { get; set; }
    public string AuthEmail { get; set; }
    public string DomainLogin { get; set; }
    public string Snils { get; set; }
    public DateTime? DateOfBirth { get; set; }
    /// <summary>The day the person left; a person without a current appointment counts as fired too.</summary>
    public DateTime? FireDate { get; set; }
    public List<string> Phones { get; set; } = new();
    public List<string> Locations { get; set; } = new();
    public List<VacationDTO> Vacations { get; set; } = new();
    public List<EmployeeContractDTO> Contracts { get; set; } = new();
    public List<DigitalSignatureDTO> DigitalSignatures { get; set; } = new();
    public List<FacsimileDTO> Facsimiles { get; set; } = new();
    public List<Guid> FavoritePersonIds { get; set; } = new();
    public List<Guid> FavoriteOrgUnitIds { get; set; } = new();
}
