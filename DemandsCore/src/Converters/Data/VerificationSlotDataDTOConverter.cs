/*
 * Maps verification slots to and from data DTOs, building on the signature-slot converter. Toward
 * the DTO, the implementation slot becomes its id, or null when absent. Coming back, the
 * implementation slot is not mapped. After mapping, delegations get their slot back-reference and
 * their granter links, resolved by id among the same slot's delegations.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using AutoMapper;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Converters.Data {

    public class VerificationSlotDataDTOConverter : SignatureSlotDataDTOConverter<VerificationSlot, VerificationSlotDataDTO>
    {

        protected override void ConfigureToDTO(IMappingExpression<VerificationSlot, VerificationSlotDataDTO> config)
        {
            base.ConfigureToDTO(config);
            config
                .ForMember(x => x.ImplementationSlotId, x => x.MapFrom((s, _) => s.ImplementationSlot?.Id));
        }

        protected override void ConfigureFromDTO(IMappingExpression<VerificationSlotDataDTO, VerificationSlot> config)
        {
            base.ConfigureFromDTO(config);
            config
                .ForMember(x => x.ImplementationSlot, x => x.Ignore())
                .AfterMap(AfterConvertFrom);
        }


        public void AfterConvertFrom(VerificationSlotDataDTO dataDTO, VerificationSlot entity)
        {
            entity.Delegations.ForEach(x => x.Slot = entity);
            foreach (var delegationDTO in dataDTO.Delegations) {
                if (delegationDTO.GranterDelegationId.HasValue)
                {
                    // Single throws unless exactly one delegation matches each id, so a granter
                    // must belong to the same slot; for example, DTO delegation 5 with
                    // GranterDelegationId 3 links entity 5 to entity 3.
                    entity.Delegations.Single(x => x.Id == delegationDTO.Id).GranterDelegation = entity.Delegations.Single(x => x.Id == delegationDTO.GranterDelegationId.Value);
                }
            }
        }


    }
}
