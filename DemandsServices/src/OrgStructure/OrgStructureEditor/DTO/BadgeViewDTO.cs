/*
 * Immutable holder for one badge's text, fixed at construction.
 */
namespace Demands.Services.OrgStructure.OrgStructureEditor.DTO;

public class BadgeViewDTO(string text)
{
    public string Text { get; } = text;
}
