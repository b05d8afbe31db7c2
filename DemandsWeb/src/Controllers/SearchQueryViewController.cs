/*
 * Lets the current user read their search query settings, read a saved search query and create
 * one. Each action builds a query or command DTO carrying the user's aggregated profile id from
 * IUserService and runs it through IUserViewService. Create runs the command and then calls Get
 * with the new id, so the response is the query as read back after creation.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Demands.Application.View;
using Microsoft.AspNetCore.Mvc;
using Demands.Web.Common;
using Demands.Web.Common.Filters;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command.SearchQuery;
using Demands.Application.View.DTO.Queries.Search;
using Demands.Application.View.DTO.Search;
using Demands.Core;
using Demands.Application.Public.View;
using Demands.Services;

namespace Demands.Web.Controllers
{
    [Route("api/v2/searchQuery")]
    public class SearchQueryViewController : BaseViewController, IViewController
    {
        private readonly IUserViewService _userViewService;
        private readonly IUserService _userService;

        /// <summary>
        /// Takes both a user view service and a user service: the first runs queries and commands,
        /// the second supplies the current user.
        /// </summary>
        public SearchQueryViewController(IUserViewService userService, IUserService userService1)
        {
            _userViewService = userService;
            _userService = userService1;
        }

        [HttpGet]
        [Route("settings")]
        public async Task<SearchQuerySettingsViewDTO> Get(CancellationToken ct = default)
        {
            // The untyped query result is cast to the settings DTO.
            return (SearchQuerySettingsViewDTO) await _userViewService.ExecuteQuery(
                new GetSearchQuerySettingsQueryViewDTO
                {
                    ProfileId = _userService.User.AggregatedProfile.Id
                },
                ct);
        }

        [HttpGet]
        [Route("Get")]
        public async Task<SearchQueryViewDTO> Get(Guid id, CancellationToken ct = default)
        {
            // The query carries both the profile id and the requested search query id.
            return (SearchQueryViewDTO) await _userViewService.ExecuteQuery(
                new GetSearchQueryQueryViewDTO
                {
                    ProfileId = _userService.User.AggregatedProfile.Id, 
                    SearchQueryId = id
                },
                ct);
        }

        [HttpPost]
        [AuthorizeImpersonation]
        [Route("Create")]
        public async Task<SearchQueryViewDTO> Create(SearchQueryViewDTO query, CancellationToken ct = default)
        {
            // A client-supplied id is kept. When Id is null, a new Guid is generated, and that
            // Guid is what the follow-up Get uses.
            var command = new CreateSearchQueryCommandViewDTO
            {
                ProfileId = _userService.User.AggregatedProfile.Id,
                SearchQueryId = query.Id ?? Guid.NewGuid(),
                Name = query.Name,
                Tokens = query.Tokens
            };

            // Any value returned by the create command is ignored.
            await _userViewService.ExecuteCommand(command, ct);
            // The response comes from a separate read after the command, so a command that stored
            // nothing makes this Get return whatever the query yields for that id.
            return await Get(command.SearchQueryId, ct);
        }
    }
}
