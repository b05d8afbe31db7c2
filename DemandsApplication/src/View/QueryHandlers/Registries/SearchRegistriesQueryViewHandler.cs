/*
 * Pages through all registries held in RegistryStorage, returning each as an id and name pair.
 * Search drafts built for a profile get a nested registry details query draft for the same
 * profile. Only users whose roles include "Admin" may run the search.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Application.Requests;
using Demands.Application.View.DTO.Queries.Registries;
using Demands.Application.View.DTO.Registries;
using Demands.Core.Data.API;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Services.Registries;

namespace Demands.Application.View.QueryHandlers.Registries
{
    public class SearchRegistriesQueryViewHandler : QueryHandler<SearchRegistriesQueryViewDTO>
    {
        private readonly GetRegistryDetailsQueryViewHandler _getRegistryDetailsHandler;
        private readonly IUserService _userService;

        public SearchRegistriesQueryViewHandler(RegistryService numberRegistryService,
            GetRegistryDetailsQueryViewHandler getRegistryDetailsHandler,
            IUserService userService)
        {
            _getRegistryDetailsHandler = getRegistryDetailsHandler;
            _userService = userService;
        }

        /// <summary>
        /// All registries are loaded first, and Skip and Take then page them in memory; for example
        /// Skip 20 and Count 10 give the 21st to 30th registries, and fewer or none near or past
        /// the end.
        /// </summary>
        public override async Task<object> ExecuteAsync(SearchRegistriesQueryViewDTO request,
            CancellationToken ct) => (await RegistryStorage.GetAll(ct))
            .Skip(request.Skip)
            .Take(request.Count)
            .Select(ToSearchResult)
            .ToList();

        /// <summary>
        /// Only Id and Name are copied into each search result.
        /// </summary>
        private RegistrySearchResultViewDTO ToSearchResult(Core.Model.Registries.Registry registry) =>
            new()
            {
                Id = registry.Id,
                Name = registry.Name
            };

        /// <summary>
        /// The nested details query draft comes from the details handler for the same profile,
        /// reduced by SingleWhenOnly to a single value.
        /// </summary>
        protected override void FillDraft(SearchRegistriesQueryViewDTO draft, Profile profile)
        {
            draft.GetRegistryDetailsQuery = _getRegistryDetailsHandler
                .GetDrafts(profile)
                .SingleWhenOnly();
        }

        /// <summary>
        /// The profile argument plays no part here: permission depends only on the current user's
        /// roles containing "Admin".
        /// </summary>
        public override bool CanExecute(Profile profile)
        {            
            return _userService.Roles.Contains("Admin");           
        }
    }
}
