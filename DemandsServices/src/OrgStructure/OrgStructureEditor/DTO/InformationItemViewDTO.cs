using Demands.Application.View.DTO.Search;

namespace Demands.Services.OrgStructure.OrgStructureEditor.DTO;

/// <summary>
/// A line of a person's contact information; it may open a link or search by its token.
/// </summary>
public class InformationItemViewDTO(Icon icon, string text)
{
    public Icon Icon { get; } = icon;

    public string Text { get; } = text;

    public string Link { get; set; }

    /// <summary>Token that finds everyone with the same value (e.g. the same location).</summary>
    public TokenViewDTO Token { get; set; }
}
