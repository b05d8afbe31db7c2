/*
 * Forwards mobile discussion requests to DiscussionMobileService and returns its results
 * unchanged. These requests search messages, send a message or mark messages as read.
 */
using Demands.Application.Mobile.Services;
using Demands.Mobile.DTO.Discussion;
using Demands.Web.Common.Filters;
using Microsoft.AspNetCore.Mvc;
using System.Threading;
using System.Threading.Tasks;

namespace Demands.Web.Controllers.Mobile;

[Route("mobile/api/v1/discussion")]
public class DiscussionMobileController : BaseMobileController
{
	private readonly DiscussionMobileService discussionMobileService;

	public DiscussionMobileController(DiscussionMobileService discussionMobileService)
	{
		this.discussionMobileService = discussionMobileService;
	}

	/// <summary>
	/// Search options bind from the query string. Unlike the two POST actions, Search carries no
	/// AuthorizeImpersonation attribute.
	/// </summary>
	[HttpGet]
	[Route("Search")]
	public async Task<DiscussionSearchResultMobileDTO> Search([FromQuery] DiscussionSearchOptionsMobileDTO dto, CancellationToken ct = default)
	{
        return await discussionMobileService.Search(dto, ct);
    }

	[HttpPost]
	[AuthorizeImpersonation]
	[Route("SendMessage")]
	public async Task<DiscussionMessageMobileDTO> SendMessage(DiscussionMessageMobileDTO dto, CancellationToken ct = default)
	{
        return await discussionMobileService.SendMessage(dto, ct);
	}

	/// <summary>
	/// The DTO is read from the request body, and the action returns an empty response once the
	/// service call completes.
	/// </summary>
	[HttpPost]
	[AuthorizeImpersonation]
	[Route("MarkAsRead")]
	public async Task MarkAsRead([FromBody] MarkDiscussionMessagesAsReadMobileDTO dto, CancellationToken ct = default)
	{
        await discussionMobileService.MarkAsRead(dto, ct);
	}
}
