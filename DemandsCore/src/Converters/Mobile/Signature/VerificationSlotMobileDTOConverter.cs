/*
 * Maps verification slots to mobile DTOs, adding the id of the linked implementation task. It
 * resolves either a DTO or a bare Guid back to a slot of the Document stored in the mapping
 * context under "Document". Inbound mapping only looks slots up and never creates them.
 */
using AutoMapper;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Signatures;
using Demands.Mobile.DTO.Signatures.Verifications;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Demands.Core.Converters.Mobile.Signature
{
    public class VerificationSlotMobileDTOConverter : AutomapperMobileDTOConverter<VerificationSlot, VerificationSlotMobileDTO>
    {
        public override void Configure(MapperConfigurationExpression config)
        {
            config.CreateMap<VerificationSlot, VerificationSlotMobileDTO>()
                .ForMember(x => x.ImplementationTaskId, x => x.MapFrom((VerificationSlot s, VerificationSlotMobileDTO _) => s.ImplementationSlot?.Task?.Id));

            config.CreateMap<VerificationSlotMobileDTO, VerificationSlot>().ConvertUsing((VerificationSlotMobileDTO dto, VerificationSlot x, ResolutionContext c) => Get((Document)c.Items["Document"], dto.Id));
            // A plain Guid resolves through the same lookup as a DTO's Id.
            config.CreateMap<Guid, VerificationSlot>().ConvertUsing((Guid dto, VerificationSlot x, ResolutionContext c) => Get((Document)c.Items["Document"], dto));
        }

        /// <summary>
        /// An unknown id gives null; duplicate ids make SingleOrDefault throw.
        /// </summary>
        private VerificationSlot Get(Document document, Guid id)
        {
            var result = document.Verification.SingleOrDefault(x => x.Id == id);
            return result;
        }
    }
}
