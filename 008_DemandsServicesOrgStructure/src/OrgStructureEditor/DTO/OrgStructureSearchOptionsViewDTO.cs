using Demands.Core.Model.Search;

namespace Demands.Services.OrgStructure.OrgStructureEditor.DTO;

/// <summary>Search in the org structure: the chosen tokens and the page.</summary>
public class OrgStructureSearchOptionsViewDTO
{
    public List<Token> Tokens { get; set; } = new();

    public int? Skip { get; set; }

    public int? Count { get; set; }
}
