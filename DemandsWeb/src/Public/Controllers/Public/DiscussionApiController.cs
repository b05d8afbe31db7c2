/*
 * Public discussion endpoints pass request DTOs straight to IDiscussionApiService. Search returns
 * the matching messages. Send posts a message and returns it, behind the AuthorizeImpersonation
 * filter. Neither action takes a cancellation token.
 */
using System.Collections.Generic;
using Demands.Application.Public.Api;
using Demands.DTO.Discussion;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;

namespace Demands.Web.Public.Controllers.Public;

[Route("public/api/v3/DiscussionClientApiService")]
public class DiscussionApiController : BaseApiController
{
    private IDiscussionApiService discussionService;

    public DiscussionApiController(IDiscussionApiService discussionService)
    {
        this.discussionService = discussionService;
    }

    [HttpPost]
    [Route("Search")]
    public async Task<List<DiscussionMessageApiDTO>> Search(DiscussionSearchOptionsApiDTO dto)
    {
        return await discussionService.Search(dto);
    }

    [HttpPost]
    [Route("Send")]
    [Demands.Web.Common.Filters.AuthorizeImpersonation]
    public async Task<DiscussionMessageApiDTO> Send(SendDiscussionMessageApiDTO dto)
    {
        return await discussionService.Send(dto);
    }
}
