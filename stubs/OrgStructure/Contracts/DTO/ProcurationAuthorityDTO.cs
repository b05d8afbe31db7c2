// Stands in for OrgStructure (OrgStructure.Contracts.DTO), the wire contracts of the org-structure service, which no package registry serves.
namespace OrgStructure.Contracts.DTO;

/// <summary>
/// One power given by a procuration.
/// </summary>
public class ProcurationAuthorityDTO
{
    public string Code { get; set; }

    public string Description { get; set; }
}
