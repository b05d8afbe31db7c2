/*
 * Applies an edit of a registry's name, description, retroactive registration strategy and,
 * optionally, its document counter, for administrators only. ExecuteAsync loads the stored
 * registry, reads its current counter through RegistryService, validates the incoming DTO against
 * that counter, copies the editable fields and saves through the service. GetDraft builds the
 * pre-filled DTO that the edit form starts from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Application.Requests;
using Demands.Application.View.CommandHandlers.Registries;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command.Registries;
using Demands.Application.View.DTO.Registries;
using Demands.Core.Data.API;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Registries;
using Demands.Services;
using Demands.Services.Exceptions;
using Demands.Services.Registries;
using Microsoft.Extensions.Logging;

namespace Demands.Application.View.CommandHandlers.Registries
{
    public class EditRegistryCommandViewHandler : CommandHandler<EditRegistryCommandViewDTO>
    {
        private RegistryService registryService;
        private IUserService userService;
        private ILogger<EditRegistryCommandViewHandler> logger;

        public EditRegistryCommandViewHandler(RegistryService registryService, IUserService userService, ILogger<EditRegistryCommandViewHandler> logger)
        {
            this.registryService = registryService;
            this.userService = userService;
            this.logger = logger;
        }

        public override async Task<object> ExecuteAsync(EditRegistryCommandViewDTO request, CancellationToken ct)
        {

            var registry = request.Registry;

            // A missing registry ends the command with KeyNotFoundException before any validation
            // runs.
            var reg = await RegistryStorage.Get(registry.Id, ct) ?? throw new KeyNotFoundException("Данного реестра не существует");
            // The counter is read before Validate so that the requested value can be compared with
            // it.
            var counter = registryService.GetCounter(reg);
            Validate(registry, counter);
            reg.Name = registry.Name;
            reg.Description = registry.Description;
            reg.RetroactiveRegistrationStrategy = registry.RetroactiveRegistrationStrategy.FromViewDTO();
            // A null counter in the DTO leaves the stored counter unchanged; only an explicit
            // value is written.
            if (registry.Counter != null)
            {
                registryService.SetCounter(reg, registry.Counter.Value);
            }
            await registryService.CreateOrUpdate(reg);

            logger.LogInformation("Registry has been changed for {registryName} via EditRegistryCommandViewHandler", reg.Name);

            return null;
        }

        public EditRegistryCommandViewDTO GetDraft(Registry registry, int? registryCounter, Guid profileId)
        {
            return new EditRegistryCommandViewDTO
            {
                Registry = registry.ToViewDTO(registryCounter),
                ProfileId = profileId
            };
        }

        /// <summary>
        /// Example: with a current counter of 15, a requested 10 fails, and 15 or 20 pass; if
        /// either side is null, the lifted comparison is false, so the check passes.
        /// </summary>
        private void Validate(RegistryViewDTO dto, int? currentCounter)
        {
            if (dto.Counter < currentCounter)
            {
                throw new ValidationException($"Последний номер документа не может быть меньше текущего: {currentCounter}");
            }

            if (dto.Name == null)
            {
                throw new ValidationException("Заполните название");
            }

            // Only the two listed strategy types are accepted, and a null strategy falls into
            // default and fails too. Each accepted type needs its own setting: a reservation count
            // of at least 1, or a non-blank separator.
            switch (dto.RetroactiveRegistrationStrategy?.Type)
            {
                case RetroactiveRegistrationStrategyType.ReservationWithMark:
                    if (dto.RetroactiveRegistrationStrategy.ReservationCount is null or < 1)
                    {
                        throw new ValidationException("Заполните количество резервируемых элементов");
                    }
                    break;

                case RetroactiveRegistrationStrategyType.FractionNumberWithMark:
                    if (dto.RetroactiveRegistrationStrategy.FractionNumberSeparator.IsNullOrWhiteSpace())
                    {
                        throw new ValidationException("Заполните разделитель");
                    }
                    break;

                default:
                    throw new ValidationException("Выберите стратегию регистрации задним числом");
            }
        }

        /// <summary>
        /// Availability depends only on the current user's Admin role; the profile argument is not
        /// used.
        /// </summary>
        public override bool CanExecute(Profile profile)
        {
            return userService.Roles.Contains("Admin");
        }
    }
}
