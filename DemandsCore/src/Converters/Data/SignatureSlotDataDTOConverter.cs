/*
 * Configures AutoMapper mappings between any signature slot type and its data DTO, adding slot
 * rules on top of the base converter's configuration. Going out, the owner is flattened to its
 * appointment Id. Coming back, the owner is rebuilt from that Id, and the purpose is carried
 * across under a different member name.
 */
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;
using AutoMapper;

namespace Demands.Core.Converters.Data
{
	public class SignatureSlotDataDTOConverter<TSlot, TSlotDataDTO> : AutomapperDataDTOConverter<TSlot, TSlotDataDTO>
		where TSlot : SignatureSlot
		where TSlotDataDTO : SignatureSlotDataDTO
	{
		protected override void ConfigureToDTO(IMappingExpression<TSlot, TSlotDataDTO> config)
		{
			base.ConfigureToDTO(config);

			// This reads Owner.Id directly, so Owner is expected to be set on every slot that is
			// mapped.
			config.ForMember(x => x.OwnerAppointmentId, x => x.MapFrom((s, _) => s.Owner.Id));
			config.ForMember(x => x.SlotPurpose, x => x.MapFrom((s, _) => s.Purpose));
		}

		protected override void ConfigureFromDTO(IMappingExpression<TSlotDataDTO, TSlot> config)
		{
			base.ConfigureFromDTO(config);

			config.ForMember(x => x.Owner, x => x.MapFrom((s, _) => s.OwnerAppointmentId.ToAppointment()));
			// Document is not mapped from the DTO, so the destination keeps whatever Document it
			// already had.
			config.ForMember(x => x.Document, x => x.Ignore());
			config.ForMember(x => x.Purpose, x => x.MapFrom((s, _) => s.SlotPurpose));
		}
	}
}
