/*
 * Exposes the organisation structure over HTTP: the tree and its children, details for persons,
 * staff positions and units, the user's favourites, token and tree search, and the organisation
 * stamp. Every action hands its input unchanged to IOrgStructureViewService or
 * IOrgStructureSearchViewService and returns the result as it is. The controller holds no state of
 * its own beyond the two injected services.
 */
using Demands.Application.View.DTO;
using Demands.Services.OrgStructure.OrgStructureEditor;
using Demands.Services.OrgStructure.OrgStructureEditor.DTO;
using Demands.Web.Common;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Demands.Application.View.DTO.Search;
using Demands.Web.Common.Filters;

namespace Demands.Web.Controllers
{
    /// <summary>
    /// ApiExplorerSettings puts these endpoints in the "org" API description group. The class
    /// derives from BaseController, unlike the other controllers here, which use
    /// BaseViewController.
    /// </summary>
    [Route("api/v2/org")]
    [ApiExplorerSettings(GroupName = "org")]
    public class OrgStructureViewController : BaseController, IViewController
    {
        /// <summary>
        /// Handles tree navigation, details, favourites and the stamp.
        /// </summary>
        private readonly IOrgStructureViewService _orgStructureService;
        /// <summary>
        /// Handles both search actions.
        /// </summary>
        private readonly IOrgStructureSearchViewService _orgStructureSearchService;

        public OrgStructureViewController(
            IOrgStructureViewService orgStructureService,
            IOrgStructureSearchViewService orgStructureSearchService)
        {
            _orgStructureService = orgStructureService;
            _orgStructureSearchService = orgStructureSearchService;
        }

        [HttpGet]
        [Route("GetOrgTree")]
        public TreeItemViewDTO GetOrgTree()
        {
            return _orgStructureService.GetOrgTree();
        }

        [HttpPost]
        [Route("GetChildren")]
        public List<TreeItemViewDTO> GetChildren(TreeItemViewDTO item)
        {
            // The parent node is posted in the body as a whole TreeItemViewDTO, not by id.
            return _orgStructureService.GetChildren(item);
        }

        [HttpGet]
        [Route("GetPersonDetails")]
        public DetailsViewDTO GetPersonDetails(Guid id)
        {
            return _orgStructureService.GetPersonDetails(id);
        }

        [HttpGet]
        [Route("GetPersonDetailsByStaffPosition")]
        public DetailsViewDTO GetPersonDetailsByStaffPosition(Guid staffPositionId)
        {
            // Details are looked up by staff position instead of by person id.
            return _orgStructureService.GetPersonDetailsByStaffPosition(staffPositionId);
        }

        [HttpGet]
        [Route("GetStaffPositionDetails")]
        public DetailsViewDTO GetStaffPositionDetails(Guid id)
        {
            return _orgStructureService.GetStaffPositionDetails(id);
        }

        [HttpGet]
        [Route("GetOrgUnitDetails")]
        public DetailsViewDTO GetOrgUnitDetails(Guid id)
        {
            return _orgStructureService.GetOrgUnitDetails(id);
        }

        [HttpGet]
        [Route("GetFavorites")]
        public List<ListItemViewDTO> GetFavorites()
        {
            return _orgStructureService.GetFavorites();
        }

        [HttpPost]
        [AuthorizeImpersonation]
        [Route("AddToFavorites")]
        public async Task AddToFavorites(OrgItemViewDTO orgItem)
        {
            // Changing favourites is a POST marked with AuthorizeImpersonation, like the other
            // state-changing actions in this document.
            await _orgStructureService.AddToFavorites(orgItem);
        }

        [HttpPost]
        [AuthorizeImpersonation]
        [Route("RemoveFromFavorites")]
        public async Task RemoveFromFavorites(OrgItemViewDTO orgItem)
        {
            await _orgStructureService.RemoveFromFavorites(orgItem);
        }

        [HttpPost]
        [Route("SearchTokens")]
        public async Task<List<TokenGroupViewDTO>> SearchTokens(TokenSearchOptionsViewDTO searchOptions)
        {
            // Returns matches grouped into token groups, for example to suggest search tokens.
            return await _orgStructureSearchService.SearchTokens(searchOptions);
        }

        [HttpPost]
        [Route("Search")]
        public async Task<List<TreeItemViewDTO>> Search(OrgStructureSearchOptionsViewDTO searchOptions)
        {
            // Search results come back as tree items, the same shape GetOrgTree and GetChildren
            // return.
            return await _orgStructureSearchService.Search(searchOptions);
        }

        [HttpGet]
        [Route("GetOrganizationStamp")]
        public OrganizationStampViewDTO GetOrganizationStamp()
        {
            return _orgStructureService.GetOrganizationStamp();
        }
    }
}
