/*
 * Configures the DTO-to-preapprovement-slot map on top of the shared signature slot rules, and
 * leaves the slot's links to other objects out of that mapping.
 */
using AutoMapper;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Converters.Data
{
    public class PreapprovementSlotDataDTOConverter : SignatureSlotDataDTOConverter<PreapprovementSlot, PreapprovementSlotDataDTO>
    {
        protected override void ConfigureFromDTO(IMappingExpression<PreapprovementSlotDataDTO,PreapprovementSlot> config)
        {
            base.ConfigureFromDTO(config);

            // The base rules are applied first. Ignored members are not written by the mapper, so
            // ApprovementSlot and Parent keep whatever the destination already holds.
            config
                .ForMember(
                    x => x.ApprovementSlot,
                    x => x.Ignore()
                ).ForMember(
                    x => x.Parent,
                    x => x.Ignore()
                );
        }
    }
}
