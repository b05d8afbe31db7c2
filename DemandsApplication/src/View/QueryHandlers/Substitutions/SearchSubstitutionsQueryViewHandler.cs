/*
 * Lists the substitutions the current user can access, one entry per batch, with the latest end
 * date first, paged by the request's Skip and Count. The draft for a profile embeds the
 * substitution details query draft that the details handler produces.
 */
using System;
using System.Linq;
using Demands.Application.Requests;
using Demands.Application.View.DTO.Queries.Substitutions;
using Demands.Application.View.DTO.RolesConfiguration.Substitutions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Services;

namespace Demands.Application.View.QueryHandlers.Substitutions
{
    public sealed partial class SearchSubstitutionsQueryViewHandler : QueryHandler<SearchSubstitutionsQueryViewDTO>
    {
        private readonly GetSubstitutionDetailsQueryViewHandler _getSubstitutionDetailsHandler;

        private readonly ISubstitutionService _substitutionService;

        private readonly IUserService _userService;

        protected override object Execute(SearchSubstitutionsQueryViewDTO request)
        {
            // Each batch is judged by its first element's To and From dates. A batch is kept while
            // that To is today or later, so a batch whose first To is yesterday is dropped
            // entirely. Paging runs after grouping, so Skip and Count count batches, not single
            // substitutions.
            SubstitutionListItemViewDTO[] substitutions = _substitutionService.GetAll()
                .Where(x => x.CanBeAccessedBy(_userService))
                .GroupBy(x => x.BatchId)
                .Select(x => x.ToArray())
                .Where(x => x.First().To >= DateTime.Today)
                .OrderByDescending(x => x.First().To)
                .ThenByDescending(x => x.First().From)
                .Skip(request.Skip)
                .Take(request.Count)
                .Select(ToListItemViewDTO)
                .ToArray();

            return substitutions;
        }

        protected override void FillDraft(SearchSubstitutionsQueryViewDTO draft, Profile profile)
        {
            draft.GetSubstitutionDetailsQuery = _getSubstitutionDetailsHandler.GetDrafts(profile).SingleWhenOnly();
        }

        public SearchSubstitutionsQueryViewHandler(ISubstitutionService substitutionService, GetSubstitutionDetailsQueryViewHandler getSubstitutionDetailsHandler, IUserService userService)
        {
            _substitutionService = substitutionService;
            _getSubstitutionDetailsHandler = getSubstitutionDetailsHandler;
            _userService = userService;
        }
    }
}
