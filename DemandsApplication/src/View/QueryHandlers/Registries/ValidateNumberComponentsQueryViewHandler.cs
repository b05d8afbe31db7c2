/*
 * Checks number components sent by the client without returning any data. The components are
 * converted from view DTOs into domain objects and handed to the registry service's
 * ValidateComponents; GetDraft builds an empty request bound to a profile.
 */
using System;
using System.Linq;
using Demands.Application.Requests;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Queries.Registries;
using Demands.Core.Model.Registries;
using Demands.Services.Registries;

namespace Demands.Application.View.QueryHandlers.Registries
{
    public class ValidateNumberComponentsQueryViewHandler : QueryHandler<ValidateRegistryNumberComponentsQueryViewDTO>
    {
        private readonly RegistryService _numberRegistryService;

        public ValidateNumberComponentsQueryViewHandler(RegistryService numberRegistryService) =>
            _numberRegistryService = numberRegistryService;

        protected override Object Execute(ValidateRegistryNumberComponentsQueryViewDTO request)
        {
            var components = request.NumberComponents
                .Select(x => x.FromViewDTO())
                .ToList();
            // The list is materialized before validation, so the service receives a concrete list.
            _numberRegistryService.ValidateComponents(components);
            // default for object is null, so a call that gets past validation answers the query
            // with null.
            return default;
        }

        /// <summary>
        /// Only ProfileId is set; every other field of the new request keeps its initial value.
        /// </summary>
        public ValidateRegistryNumberComponentsQueryViewDTO GetDraft(Guid profileId) =>
            new()
            {
                ProfileId = profileId
            };
    }
}
