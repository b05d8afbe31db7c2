/*
 * Converts an approvement delegation to its API DTO and back, carrying the granter and signer as
 * appointment ids. On the way in, the owning slot is left out and assigned by the parent entity
 * instead.
 */
using Demands.Core.Data.DTO;
using AutoMapper;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Converters.Data;

/// <summary>
/// Конвертер делегирования утверждения для передачи в API.
/// </summary>
public class ApprovementDelegationDataDTOConverter : AutomapperDataDTOConverter<ApprovementDelegation, ApprovementDelegationDataDTO>
{
    protected override void ConfigureToDTO(IMappingExpression<ApprovementDelegation, ApprovementDelegationDataDTO> config)
    {
        base.ConfigureToDTO(config);

        // Ids are read directly here, and AutoMapper's expression-based MapFrom yields the default
        // id instead of throwing when Granter or Signer is null.
        config.ForMember(x => x.GranterAppointmentId, x => x.MapFrom(s => s.Granter.Id))
            .ForMember(x => x.SignerAppointmentId, x => x.MapFrom(s => s.Signer.Id));
    }

    protected override void ConfigureFromDTO(IMappingExpression<ApprovementDelegationDataDTO, ApprovementDelegation> config)
    {
        base.ConfigureFromDTO(config);
        // Raw ids are the sources here, so a conversion from id to appointment must exist in the
        // mapper configuration.
        config.ForMember(x => x.Granter, x => x.MapFrom(s => s.GranterAppointmentId))
            .ForMember(x => x.Signer, x => x.MapFrom(s => s.SignerAppointmentId))
            .ForMember(x => x.Slot, x => x.Ignore());//Слот устанавливается родительской сущностью, чтобы избежать рекурсии.
    }
}
