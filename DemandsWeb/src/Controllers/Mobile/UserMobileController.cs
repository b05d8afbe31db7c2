/*
 * Serves a user profile and profile history to mobile clients and marks that history as read.
 * Before returning the profile, Get reports server modes in response headers. X-TestMode is always
 * sent, as "True" or "False". X-ImpersonationMode is sent only for a non-empty mode, and
 * X-UseFakeDigitalSignature is set to "True" only when fakes are configured.
 */
using Demands.Application.Mobile.Services;
using Demands.Core;
using Demands.Core.Configurations;
using Demands.Mobile.DTO.User;
using Demands.Web.Common;
using Demands.Web.Common.Filters;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Demands.Web.Controllers.Mobile;

[Route("mobile/api/v1/user")]
public sealed class UserMobileController : BaseMobileController
{
	public UserMobileController(
		UserMobileService userMobileService,
		DemandsConfiguration config,
		DigitalSignatureConfiguration digitalSignatureConfiguration)
	{
		_service = userMobileService;
		_config = config;
		_digitalSignatureConfig = digitalSignatureConfiguration;
	}

	[HttpGet]
	[Route("Get")]
	public async Task<UserMobileDTO> Get(CancellationToken ct)
	{
		Response.Headers["X-TestMode"] = _config.TestMode.ToString();

		var impersonationMode = _service.GetImpersonationMode();
		if (!impersonationMode.IsNullOrEmpty())
		{
			Response.Headers["X-ImpersonationMode"] = impersonationMode;
		}

		if (_digitalSignatureConfig.UseFakes)
			Response.Headers["X-UseFakeDigitalSignature"] = true.ToString();

		return await _service.Get(ct);
	}

	[HttpGet]
	[Route("GetHistory")]
	public async Task<List<ProfileHistoryItemMobileDTO>> GetHistory(
		Guid tabId,
		int? skip,
		int? count,
		CancellationToken ct)
	{
		// skip and count arrive as null when absent, and paging is left to the service.
		return await _service.GetHistory(tabId, skip, count, ct);
	}

	/// <summary>
	/// Of the three actions, only this one, which changes state, carries the impersonation filter.
	/// </summary>
	[HttpPost]
	[AuthorizeImpersonation]
	[Route("MarkHistoryAsRead")]
	public async Task MarkHistoryAsRead(CancellationToken ct = default)
	{
		await _service.MarkHistoryAsRead(ct);
	}

	private UserMobileService _service;
	private DemandsConfiguration _config;
	private DigitalSignatureConfiguration _digitalSignatureConfig;
}
