using Demands.Services.OrgStructure.OrgStructureEditor.DTO;

namespace Demands.Services.OrgStructure.OrgStructureEditor;

/// <summary>
/// The browsable org structure tree, details of its people, units and positions, and the current
/// user's favourites.
/// </summary>
public interface IOrgStructureViewService
{
    TreeItemViewDTO GetOrgTree();

    List<TreeItemViewDTO> GetChildren(TreeItemViewDTO item);

    DetailsViewDTO GetPersonDetails(Guid personId);

    DetailsViewDTO GetPersonDetailsByStaffPosition(Guid staffPositionId);

    DetailsViewDTO GetOrgUnitDetails(Guid orgUnitId);

    DetailsViewDTO GetStaffPositionDetails(Guid staffPositionId);

    List<ListItemViewDTO> GetFavorites();

    Task AddToFavorites(OrgItemViewDTO orgItem);

    Task RemoveFromFavorites(OrgItemViewDTO orgItem);

    OrganizationStampViewDTO GetOrganizationStamp();
}
