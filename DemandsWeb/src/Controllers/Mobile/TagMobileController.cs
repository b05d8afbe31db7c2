/*
 * Adds and removes tags for mobile clients. Both POST actions carry the impersonation
 * authorization filter and pass straight to the tag service. Add returns the service's DTO.
 * ASP.NET Core binds the cancellation token to request abortion.
 */
using Demands.Application.Mobile.Services;
using Demands.Mobile.DTO;
using Demands.Web.Common;
using Demands.Web.Common.Filters;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Demands.Web.Controllers.Mobile
{
	[Route("mobile/api/v1/tags")]
	public class TagMobileController : BaseMobileController
	{
		private TagMobileService _tagMobileService;
		public TagMobileController(TagMobileService tagMobileService)
		{
			_tagMobileService = tagMobileService;
		}

		[HttpPost]
		[AuthorizeImpersonation]
		[Route("Add")]
		public async Task<TagMobileDTO> Add(TagMobileDTO dto, CancellationToken ct = default)
		{
			return await _tagMobileService.Add(dto, ct);
		}


		[HttpPost]
		[AuthorizeImpersonation]
		[Route("Remove")]
		public async Task Remove(Guid id, CancellationToken ct = default)
		{
			await _tagMobileService.Remove(id, ct);
		}
	}
}
