/*
 * Builds the AutoMapper setup for a verification delegation in both directions. On the way back
 * in, only the granter and signer appointments are resolved from their ids. The slot and granter
 * delegation are left unset for VerificationSlotDataDTOConverter to link.
 */
using System.Linq.Expressions;
using AutoMapper;

using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Signatures;
using Demands.Core.Model.Organization;

namespace Demands.Core.Converters.Data
{
    /// <summary>
    /// Maps verification delegations to and from transfer objects, replacing appointment and
    /// delegation references with their ids.
    /// </summary>
    public class VerificationDelegationDataDTOConverter : AutomapperDataDTOConverter<VerificationDelegation, VerificationDelegationDataDTO>
    {
        protected override void ConfigureToDTO(IMappingExpression<VerificationDelegation, VerificationDelegationDataDTO> config)
        {
            // Granter is read without a null check, while a missing signer or granter delegation
            // gives a null id.
            config
                .ForMember(x => x.GranterAppointmentId, x => x.MapFrom((s, _) => s.Granter.Id))
                .ForMember(x => x.SignerAppointmentId, x => x.MapFrom((s, _) => s.Signer?.Id))
                .ForMember(x => x.GranterDelegationId, x => x.MapFrom((s, _) => s.GranterDelegation?.Id));
        }
    
        protected override void ConfigureFromDTO(IMappingExpression<VerificationDelegationDataDTO, VerificationDelegation> config)
        {
            // A null appointment id gives a null reference instead of a lookup. The granter
            // delegation can only be found among its sibling delegations, so it is linked once the
            // whole slot has been mapped.
            config
                .ForMember(x => x.Granter, x => x.MapFrom((s, _) => s.GranterAppointmentId.HasValue ? s.GranterAppointmentId.Value.ToAppointment() : null))
                .ForMember(x => x.Signer, x => x.MapFrom((s, _) => s.SignerAppointmentId.HasValue ? s.SignerAppointmentId.Value.ToAppointment() : null))
                .ForMember(x => x.Slot,            x => x.Ignore())
                .ForMember(x => x.GranterDelegation,       x => x.Ignore());
        }
    }
}
