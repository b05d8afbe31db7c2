using Demands.Application.View.DTO.Search;
using Demands.Services.OrgStructure.OrgStructureEditor.DTO;

namespace Demands.Services.OrgStructure.OrgStructureEditor;

/// <summary>
/// Search in the org structure tree: token suggestions for a term, and the people and units that
/// match the chosen tokens.
/// </summary>
public interface IOrgStructureSearchViewService
{
    Task<List<TokenGroupViewDTO>> SearchTokens(TokenSearchOptionsViewDTO searchOptions);

    Task<List<TreeItemViewDTO>> Search(OrgStructureSearchOptionsViewDTO searchOptions);
}
