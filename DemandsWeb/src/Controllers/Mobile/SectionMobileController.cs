/*
 * Mobile endpoints that search documents and tokens and fetch suggested tokens for a tab. Each
 * records request values on the Serilog diagnostic context, so they appear on the request
 * completion log entry. Each then delegates to the section service with the request's cancellation
 * token.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Demands.Application.Mobile.Services;
using Demands.Mobile.DTO.Documents;
using Demands.Mobile.DTO.Search;
using Microsoft.AspNetCore.Mvc;
using Serilog;

namespace Demands.Web.Controllers.Mobile;

[Route("mobile/api/v1/section")]
public class SectionMobileController : BaseMobileController
{
	private IDiagnosticContext _diagnosticContext;
	private SectionMobileService _sectionMobileService;

	public SectionMobileController(IDiagnosticContext diagnosticContext, SectionMobileService sectionMobileService)
	{
		_diagnosticContext = diagnosticContext;
		_sectionMobileService = sectionMobileService;
	}

	[HttpPost]
	[Route("SearchDocuments")]
	public async Task<List<DocumentListItemMobileDTO>> SearchDocuments([FromBody] ListSearchOptionsMobileDTO dto, CancellationToken ct)
	{
		_diagnosticContext.Set("TabId", dto.TabId);
		_diagnosticContext.Set("Skip", dto.Skip);
		_diagnosticContext.Set("Count", dto.Count);
		// The true flag destructures the token collection into structured properties rather than
		// logging its string form.
		_diagnosticContext.Set("Tokens", dto.Tokens, true);
		return await _sectionMobileService.SearchDocuments(dto, ct);
	}

	[HttpPost]
	[Route("SearchTokens")]
	public async Task<List<TokenGroupMobileDTO>> SearchTokens([FromBody] TokenSearchOptionsMobileDTO dto, CancellationToken ct)
	{
		// Both entries hold the whole DTO: "Term" in its plain form and "SelectedTokens"
		// destructured.
		_diagnosticContext.Set("Term", dto);
		_diagnosticContext.Set("SelectedTokens", dto, true);
		return await _sectionMobileService.SearchTokens(dto, ct);
	}

	[HttpPost]
	[Route("GetTabSuggestedTokens")]
	public async Task<List<TokenGroupMobileDTO>> GetTabSuggestedTokens([FromBody] GetTabSuggestedTokensMobileDTO dto, CancellationToken ct)
	{
		// "SectionId" and "TabId" each receive the whole DTO; only "Tokens" takes a single
		// property.
		_diagnosticContext.Set("SectionId", dto);
		_diagnosticContext.Set("TabId", dto);
		_diagnosticContext.Set("Tokens", dto.Tokens, true);
		return await _sectionMobileService.GetTabSuggestedTokens(dto, ct);
	}
}
