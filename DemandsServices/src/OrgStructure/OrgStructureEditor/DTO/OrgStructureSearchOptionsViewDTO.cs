using Demands.Application.View.DTO.Search;

namespace Demands.Services.OrgStructure.OrgStructureEditor.DTO;

/// <summary>Search in the org structure: the chosen tokens and the page.</summary>
public class OrgStructureSearchOptionsViewDTO
{
    public List<TokenViewDTO> Tokens { get; set; } = new();

    public int? Skip { get; set; }

    public int? Count { get; set; }
}
