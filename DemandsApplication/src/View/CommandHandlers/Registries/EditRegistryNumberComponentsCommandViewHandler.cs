/*
 * Replaces the whole list of number components of a registry. ExecuteAsync loads the registry by
 * id, converts the submitted view DTOs to model components, has RegistryService validate them,
 * assigns them and saves. GetDraft turns the registry's current components into the DTO that the
 * form is pre-filled with.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Application.Requests;
using Demands.Application.View.CommandHandlers.Registries;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command.Registries;
using Demands.Application.View.DTO.Registries;
using Demands.Core.Data.API;
using Demands.Core.Model.Registries;
using Demands.Services.Registries;
using Microsoft.Extensions.Logging;

namespace Demands.Application.View.CommandHandlers.Registries
{
    public class EditRegistryNumberComponentsCommandViewHandler : CommandHandler<EditRegistryNumberComponentsCommandViewDTO>
    {
        private RegistryService registryService;
        private ILogger<EditRegistryNumberComponentsCommandViewHandler> logger;

        public EditRegistryNumberComponentsCommandViewHandler(RegistryService registryService, ILogger<EditRegistryNumberComponentsCommandViewHandler> logger)
        {
            this.registryService = registryService;
            this.logger = logger;
        }

        public override async Task<object> ExecuteAsync(EditRegistryNumberComponentsCommandViewDTO request, CancellationToken ct)
        {
            var reg = await RegistryStorage.Get(request.RegistryId, ct);

            var components = request.NumberComponents.Select(x => x.FromViewDTO()).ToList();

            // Validation runs before the assignment, so a rejected list never reaches the registry
            // or storage.
            registryService.ValidateComponents(components);

            // The submitted list replaces the old one entirely, in the order it was sent; it is
            // not merged with the existing components.
            reg.NumberComponents = components;

            await registryService.CreateOrUpdate(reg);

            logger.LogInformation("Registry has been changed for {registryName} via EditRegistryNumberComponentsCommandViewHandler", reg.Name);

            return null;
        }

        public EditRegistryNumberComponentsCommandViewDTO GetDraft(Registry registry, Guid profileId)
        {
            // Select keeps the stored component order in the view DTOs.
            return new EditRegistryNumberComponentsCommandViewDTO
            {
                ProfileId = profileId,
                RegistryId = registry.Id,
                NumberComponents = registry.NumberComponents.Select(x => x.ToViewDTO()).ToList()
            };
        }
    }
}
