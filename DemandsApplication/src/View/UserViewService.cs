/*
 * Get builds the user DTO and fills each aggregated profile's sections from SectionCache.
 * ExecuteQuery and ExecuteCommand share ExecuteRequest, which resolves the handler from the
 * container, checks the chosen profile against it and wraps the call in the resolved pipelines.
 * GetImpersonationMode reads only the caller's roles. The user and impersonation services are
 * fetched through Service<T> on each access rather than injected.
 */
using Demands.Application.Public.View;
using Demands.Application.Requests;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command;
using Demands.Application.View.DTO.Queries;
using Demands.Application.View.DTO.User;
using Demands.Core;
using Demands.Core.Model;
using Demands.Request;
using Demands.Services;
using Demands.Services.Exceptions;
using Demands.Services.Search;
using Demands.Web.Common.Security;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Application.View
{
    /// <summary>
    /// The current user for the web client and the runner of its queries and commands that are not
    /// tied to a document: the handler is found by the request name, must accept the request's
    /// profile (one of the user's), and runs inside the request's pipelines.
    /// </summary>
    public class UserViewService : BaseService, IUserViewService
    {
        private readonly IRequestResolver _requestResolver;
        /// <summary>
        /// Handlers and pipelines are resolved from this container on every request.
        /// </summary>
        private readonly IServiceProvider _serviceProvider;
        private readonly RequestPipelineResolver _pipelineResolver;

        public UserViewService(IRequestResolver requestResolver, IServiceProvider serviceProvider, RequestPipelineResolver pipelineResolver)
        {
            _requestResolver = requestResolver;
            _serviceProvider = serviceProvider;
            _pipelineResolver = pipelineResolver;
        }

        private IUserService Users => Service<IUserService>.GetInstance();

        private IImpersonationProvider Impersonation => Service<IImpersonationProvider>.GetInstance();

        /// <summary>The caller's impersonation mode; none when the provider refuses impersonation (no valid licence).</summary>
        public string GetImpersonationMode()
        {
            if (!Impersonation.CanImpersonate(Users.Roles.ToList()))
                return null;
            // When the user holds both roles, Impersonator wins.
            if (Users.Roles.Contains("Impersonator"))
                return "full";
            if (Users.Roles.Contains("ReadOnlyImpersonator"))
                return "readonly";
            return null;
        }

        /// <summary>
        /// The user with each aggregated profile's sections (by id); the profile history is the
        /// landing section.
        /// </summary>
        public async Task<UserViewDTO> Get(CancellationToken ct)
        {
            var user = Users.User;
            var dto = user.ToViewDTO();
            var aggregatedProfiles = Demands.Services.Profiles.Profiles.AggregatedFor(user);
            var sectionCache = Service<SectionCache>.GetInstance();

            // A DTO with no aggregated profiles is returned as is.
            foreach (var profileDTO in dto.AggregatedProfiles ?? new List<AggregatedProfileViewDTO>())
            {
                // A DTO id missing from AggregatedFor leaves that DTO untouched, with IsAvailable
                // unset. SingleOrDefault throws if two aggregated profiles share an id.
                var aggregatedProfile = aggregatedProfiles.SingleOrDefault(x => x.Id == profileDTO.Id);
                if (aggregatedProfile == null)
                    continue;

                // Sections are loaded one profile at a time, each awaited in turn.
                var sections = await sectionCache.Get(aggregatedProfile, ct);
                profileDTO.IsAvailable = true;
                profileDTO.LandingSectionId = WellKnownSection.ProfileHistory.Id;
                profileDTO.Sections = sections.Select(x => x.Id).ToList();
            }

            return dto;
        }

        public Task<object> ExecuteQuery(QueryViewDTO dto, CancellationToken ct) => ExecuteRequest(dto, ct);

        public Task<object> ExecuteCommand(CommandViewDTO dto, CancellationToken ct) => ExecuteRequest(dto, ct);

        private async Task<object> ExecuteRequest(IRequestDTO dto, CancellationToken ct)
        {
            // An unknown request name fails before any profile check is made.
            var handlerType = _requestResolver.GetHandlerType(dto.RequestName)
                ?? throw new InvalidOperationException("Unable to resolve request " + dto.RequestName);
            var handler = (IRequestHandler)_serviceProvider.GetRequiredService(handlerType);

            // An id that is not one of the user's profiles and a handler that rejects the profile
            // raise the same ValidationException.
            var profile = Users.User.AggregatedProfile.Profiles.SingleOrDefault(x => x.Id == dto.ProfileId)
                ?? throw new ValidationException();
            if (!handler.CanExecute(profile))
                throw new ValidationException();

            // The handler itself is the innermost step. Each pipeline wraps what has been built so
            // far, so pipelines [A, B] run as B(A(handler)), with the last one outermost.
            RequestHandlerDelegate<object> next = () => (Task<object>)handler.ExecuteAsync(dto, ct);
            foreach (var pipeline in _pipelineResolver.Get(dto).Select(x => (IRequestPipeline)_serviceProvider.GetRequiredService(x)))
            {
                // This copy is needed because next is reassigned. Capturing next directly would
                // make each lambda call itself forever.
                var inner = next;
                next = () => pipeline.HandleAsync(dto, inner, ct);
            }

            return await next();
        }
    }
}
