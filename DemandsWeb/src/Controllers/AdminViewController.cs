/*
 * Exposes admin maintenance endpoints under api/v2/admin. Most are GET actions that forward their
 * query arguments to AdminViewService. Organization refresh goes through OrgStructureApi,
 * declensions reload the shared DeclensionCache, and ShowScratch streams the service's file
 * inline.
 */
using System.Net.Mime;
using Demands.Core;
using Demands.Services.OrgStructure;
using Demands.Services.LanguageUtils.Declensions;
using Demands.Web.Common;
using Demands.Web.Common.Filters;
using Newtonsoft.Json;
using Solo.Butler.Authorization;
using System.Text;
using Demands.Application.View;
using Demands.Core.Data;
using Demands.Services;
using Hangfire;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Solo.Butler.Middleware.Hosting;
using Microsoft.AspNetCore.Mvc;
using OrgStructure;

namespace Demands.Web.Controllers
{
	/// <summary>
	/// The class-level roles admit both Admin and OrgStructureImporter. Each action repeats its own
	/// role list, and only the two org structure refresh actions also name the importer role.
	/// </summary>
	[Route("api/v2/admin")]
	[AuthorizeRoles("Admin", "OrgStructureImporter")]
	public class AdminViewController : BaseViewController, IViewController
	{
		readonly AdminViewService _adminViewService;

		public AdminViewController(AdminViewService adminViewService)
		{
			_adminViewService = adminViewService;
		}

		[HttpGet]
		[Route("GetTimeZone")]
		[AuthorizeRoles("Admin")]
		public string GetTimeZone()
		{
			return _adminViewService.GetTimeZone();
		}

		[HttpGet]
		[Route("CheckNotifications")]
		[AuthorizeRoles("Admin")]
		public async Task CheckNotifications(Guid employeeId)
		{
			await _adminViewService.CheckNotificationsAsync(employeeId);
		}

		[HttpGet]
		[Route("CheckEmail")]
		[AuthorizeRoles("Admin")]
		public async Task CheckEmail(string email)
		{
			await _adminViewService.CheckEmailAsync(email);
		}

		[HttpGet]
		[Route("Html")]
		[AuthorizeRoles("Admin")]	
		public async Task<IActionResult> DownloadHtml(Guid documentId, string template)
		{
			var content = await _adminViewService.DownloadHtmlAsync(documentId, template);

			return Content(content, "text/html", Encoding.UTF8);
		}

		[HttpGet]
		[Route("UpdateSearchIndex")]
		[AuthorizeRoles("Admin")]	
		public async Task UpdateSearchIndex(Guid id)
		{
			await _adminViewService.UpdateSearchIndexAsync(id);
		}

		[HttpGet]
		[Route("RefreshOrganization")]
		[Route("RefreshOrgStructure")]
		[AuthorizeRoles("Admin", "OrgStructureImporter")]
		public async Task RefreshOrganization()
		{
			await OrgStructureApi.Refresh();
		}

		[HttpGet]
		[Route("RefreshOrgStructureCache")]
		[AuthorizeRoles("Admin", "OrgStructureImporter")]
		public async Task RefreshOrgStructureCache()
		{
			// The service-side rebuild is awaited to completion before OrgStructureApi.Refresh
			// starts, so the two steps run one after the other and not concurrently.
			await _adminViewService.RefreshServerOrgStructure();
			await OrgStructureApi.Refresh();
		}
		
		[HttpGet]
		[Route("RefreshContractors")]
		[AuthorizeRoles("Admin")]
		public IActionResult RefreshContractors()
		{
			// Answers 410 Gone on every call.
			return StatusCode(410);
		}

		[HttpGet]
		[Route("RefreshDeclensions")]
		[AuthorizeRoles("Admin")]
		public async Task RefreshDeclensions()
		{
			// Reinitializes the shared DeclensionCache instance. It passes CancellationToken.None,
			// so an aborted request does not stop the reload.
			await Service<DeclensionCache>.GetInstance().Initialize(CancellationToken.None);
		}

		[HttpGet]
		[Route("ShowScratch")]
		[AuthorizeRoles("Admin")]
		public async Task<IActionResult> ShowScratch(Guid documentId, Guid historyItemId, CancellationToken ct)
		{
			var file = await _adminViewService.ShowScratchAsync(documentId, historyItemId, ct);
			// Uri.EscapeDataString percent-encodes the name so that non-ASCII or reserved
			// characters can go into the header. Inline asks the browser to display the file
			// instead of saving it.
			var cd = new ContentDisposition
			{
				FileName = Uri.EscapeDataString(file.FileName),
				Inline = true,
			};
			// The header is set by hand because File is called without a download name, and that
			// call sets no Content-Disposition of its own. The MIME type is picked from the file's
			// extension.
			Response.Headers.Add("Content-Disposition", cd.ToString());

			return File(file.FileStream, DemandsFileResult.GetMimeTypeByExt(file.FileName));
		}
		
		[HttpGet]
		[Route("RegenerateText")]
		[AuthorizeRoles("Admin")]	
		public async Task RegenerateText(Guid documentId)
		{
			await _adminViewService.RegenerateTextAsync(documentId);
		}
	}
}
