/*
 * Maps empowerment slots to mobile DTOs and back. The outbound map adds a ShowFullScratch flag.
 * The DTO-to-slot and Guid-to-slot maps do not build a new slot: they find the existing one by id
 * in the Document that the caller must put in the mapping context under the "Document" key.
 */
using AutoMapper;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Signatures;
using Demands.Mobile.DTO.Signatures;
using Demands.Services.Extensions;
using System;
using System.Linq;

namespace Demands.Core.Converters.Mobile.Signature
{
    public class EmpowermentSlotMobileDTOConverter : AutomapperMobileDTOConverter<EmpowermentSlot, EmpowermentSlotMobileDTO>
    {
        public override void Configure(MapperConfigurationExpression config)
        {
            config.CreateMap<EmpowermentSlot, EmpowermentSlotMobileDTO>()
                .ForMember(x => x.ShowFullScratch, x => x.MapFrom(GetShowFullScratch));

            config.CreateMap<EmpowermentSlotMobileDTO, EmpowermentSlot>()
              .ConvertUsing((dto, x, c) => Get((Document)c.Items["Document"], dto.Id));

            config.CreateMap<Guid, EmpowermentSlot>().ConvertUsing((dto, x, c) => Get((Document)c.Items["Document"], dto));
        }

        private EmpowermentSlot Get(Document document, Guid id)
        {
            // SingleOrDefault returns null when no empowerment slot has the id, and throws when
            // more than one does.
            return document.Empowerment.SingleOrDefault(x => x.Id == id);
        }

        private bool GetShowFullScratch(EmpowermentSlot slot, EmpowermentSlotMobileDTO a)
        {
            // True only when the slot owner's id is in UserService.GetHolders() and the slot is
            // not signed yet.
            return UserService.GetHolders().Contains(slot.Owner.Id) && !slot.IsSigned();
        }

    }
}
