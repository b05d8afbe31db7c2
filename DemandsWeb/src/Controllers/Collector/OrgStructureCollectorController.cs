/*
 * Exposes two collector endpoints under the OrgStructureClientCollectorService route. A GET
 * returns the employee list and a POST saves a facsimile. Each is a direct pass-through to the
 * collector service.
 */
using Demands.FacsimileCollector.DTO;
using Demands.Services.OrgStructure.FacsimileCollector;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Demands.Web.Controllers.Collector
{
	[Route("collector/api/v1/OrgStructureClientCollectorService")]
	public class OrgStructureCollectorController : BaseCollectorController
	{
		private OrgStructureCollectorService _orgStructureService;

		public OrgStructureCollectorController(
			OrgStructureCollectorService orgStructureService)
		{
			_orgStructureService = orgStructureService;
		}

		[HttpGet]
		[Route("GetEmployees")]
		public List<EmployeeCollectorDTO> GetEmployees()
		{
			// Synchronous call, so the request thread waits for the service to build the whole
			// list.
			return _orgStructureService.GetEmployees();
		}

		[HttpPost]
		[Route("SaveFacsimile")]
		public async Task SaveFacsimile(SaveFacsimileCollectorDTO dto)
		{
			await _orgStructureService.SaveFacsimile(dto);
		}
	}
}
