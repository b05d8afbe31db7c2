namespace Demands.Services.OrgStructure.OrgStructureEditor.DTO;

/// <summary>The organisation's stamp image with the organisation's short name.</summary>
public class OrganizationStampViewDTO
{
    public string Base64Value { get; set; }

    public string OrganizationShortName { get; set; }
}
