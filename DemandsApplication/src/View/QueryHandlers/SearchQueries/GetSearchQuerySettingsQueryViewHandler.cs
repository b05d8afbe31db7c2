/*
 * Gathers the four drafts a client needs to read, create, update and remove saved search queries,
 * all prepared for the user's main profile. Each handler's GetDrafts is called with that profile
 * and must yield exactly one draft.
 */
using Demands.Application.Requests;
using Demands.Application.View.CommandHandlers.SearchQueries;
using Demands.Application.View.DTO.Queries.Search;
using Demands.Application.View.DTO.Search;
using Demands.Services;

namespace Demands.Application.View.QueryHandlers.SearchQueries
{
    public class GetSearchQuerySettingsQueryViewHandler : QueryHandler<GetSearchQuerySettingsQueryViewDTO> {
        private readonly GetSearchQueryQueryViewHandler _getSearchQueryQueryViewHandler;
        private readonly CreateSearchQueryCommandViewHandler _createSearchQueryCommandViewHandler;
        private readonly UpdateSearchQueryCommandViewHandler _updateSearchQueryCommandViewHandler;
        private readonly RemoveSearchQueryCommandViewHandler _removeSearchQueryCommandViewHandler;
        /// <summary>
        /// Supplies the current user, whose main profile is used for every draft.
        /// </summary>
        private readonly IUserService _userService;

        protected override object Execute(GetSearchQuerySettingsQueryViewDTO request) {
            // The main profile is used no matter what the request contains; this method reads no
            // field of the request.
            var profile = _userService.User.AggregatedProfile.MainProfile;
            // Single throws InvalidOperationException if any GetDrafts call returns no draft or
            // more than one. In that case the whole settings response fails rather than coming
            // back partly filled.
            return new SearchQuerySettingsViewDTO {
                GetSearchQueryQuery = _getSearchQueryQueryViewHandler.GetDrafts(profile).Single(),
                CreateSearchQueryCommand = _createSearchQueryCommandViewHandler.GetDrafts(profile).Single(),
                UpdateSearchQueryCommand = _updateSearchQueryCommandViewHandler.GetDrafts(profile).Single(),
                RemoveSearchQueryCommand = _removeSearchQueryCommandViewHandler.GetDrafts(profile).Single()
            };
        }

        public GetSearchQuerySettingsQueryViewHandler(GetSearchQueryQueryViewHandler getSearchQueryQueryViewHandler, CreateSearchQueryCommandViewHandler createSearchQueryCommandViewHandler, UpdateSearchQueryCommandViewHandler updateSearchQueryCommandViewHandler, RemoveSearchQueryCommandViewHandler removeSearchQueryCommandViewHandler, IUserService userService) {
            _getSearchQueryQueryViewHandler = getSearchQueryQueryViewHandler;
            _createSearchQueryCommandViewHandler = createSearchQueryCommandViewHandler;
            _updateSearchQueryCommandViewHandler = updateSearchQueryCommandViewHandler;
            _removeSearchQueryCommandViewHandler = removeSearchQueryCommandViewHandler;
            _userService = userService;
        }
    }
}
