namespace Demands.Services.OrgStructure.OrgStructureEditor.DTO;

/// <summary>Icon shown before a line of a person's contact information.</summary>
public enum Icon
{
    Phone,
    EnvelopeMail,
    Location,
    PresentBox
}
