/*
 * Serves the organization stamp to mobile clients in the org API explorer group. The view service
 * result is copied into a mobile DTO carrying only its base64 value and the organization short
 * name. The call is synchronous.
 */
using Demands.Core.Model;
using Demands.Mobile.DTO;
using Demands.Services.OrgStructure.OrgStructureEditor;
using Demands.Web.Common;
using Demands.Web.Common.Filters;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace Demands.Web.Controllers.Mobile;

[ApiExplorerSettings(GroupName = "org")]
[Route("mobile/api/v1/org")]
public class OrgStructureMobileController : BaseController
{
	private OrgStructureViewService _orgStructureService;

	public OrgStructureMobileController(
		OrgStructureViewService orgStructureService)
	{
		_orgStructureService = orgStructureService;
	}

	[HttpGet]
	[Route("GetOrganizationStamp")]
	public OrganizationStampMobileDTO GetOrganizationStamp()
	{
		var orgStamp = _orgStructureService.GetOrganizationStamp();
		return new OrganizationStampMobileDTO()
		{
			Base64Value = orgStamp.Base64Value,
			OrganizationShortName = orgStamp.OrganizationShortName,
		};
	}
}
