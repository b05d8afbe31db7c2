/*
 * Exposes one tablet endpoint that returns the employee list from OrgStructureTabletService
 * unchanged. The call is synchronous and takes no arguments.
 */
using Microsoft.AspNetCore.Mvc;

using Demands.Application.Tablet;
using Demands.Tablet.DTO.Employee;

namespace Demands.Web.Controllers.Tablet;

[Route("tablet/api/v1/OrgStructureClientTabletService")]
public class OrgStructureTabletController : BaseTabletController
{
	OrgStructureTabletService _orgStructureTabletService;

	public OrgStructureTabletController(OrgStructureTabletService orgStructureTabletService)
	{
		_orgStructureTabletService = orgStructureTabletService;
	}

	[HttpGet]
	[Route("GetEmployees")]
	public List<EmployeeTabletDTO> GetEmployees()
	{
		return _orgStructureTabletService.GetEmployees();
	}
}
