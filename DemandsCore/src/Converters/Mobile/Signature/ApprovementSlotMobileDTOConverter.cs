/*
 * Maps approvement slots to mobile DTOs, filling the responsible person and the latest delegation
 * date through model extensions. DTOs or Guids map back to the existing slot in a Document passed
 * through the mapping context, and the "Document" item must be present in Items for either reverse
 * map.
 */
using System;
using System.Linq;
using AutoMapper;
using Demands.Application.Mobile;
using Demands.Core.Model.Documents;
using Demands.Mobile.DTO.Signatures.Approvements;
using Demands.Core.Model.Signatures;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;

namespace Demands.Core.Converters.Mobile.Signature
{
    public class ApprovementSlotMobileDTOConverter : AutomapperMobileDTOConverter<ApprovementSlot,
        ApprovementSlotMobileDTO>
    {
        public override void Configure(MapperConfigurationExpression config)
        {
            config.CreateMap<ApprovementSlot, ApprovementSlotMobileDTO>()
                .ForMember(x => x.Responsible,
                    x => x.MapFrom((s, _) => s.GetResponsible().ToMobileDTO()))
                .ForMember(x => x.LastDelegationDate,
                    x => x.MapFrom((s, _) => s.GetLastDelegation()?.Date));

            config.CreateMap<ApprovementSlotMobileDTO, ApprovementSlot>()
                .ConvertUsing(
                    (dto, x, c) => dto == null
                        ? null
                        : Get((Document)c.Items["Document"], dto.Id));

            config.CreateMap<Guid, ApprovementSlot>()
                .ConvertUsing((dto, x, c) => Get((Document)c.Items["Document"], dto));
        }

        private ApprovementSlot Get(Document document, Guid id)
        {
            // SingleOrDefault gives null if no slot matches and throws on duplicate ids.
            return document.Approvement.SingleOrDefault(x => x.Id == id);
        }
    }
}
