/*
 * Maps acquaintance slots to view DTOs, and maps DTOs or bare Guid ids back to an existing slot of
 * a document instead of building a new one. Both reverse maps read the owning Document from the
 * mapping context Items under "Document", so callers must put it there.
 */
using System.Linq;
using AutoMapper;
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Converters.View.Signatures
{
    public class AcquaintanceSlotViewDTOConverter : AutomapperViewDTOConverter<AcquaintanceSlot, AcquaintanceSlotViewDTO>
    {
        public override void Configure(MapperConfigurationExpression config)
        {
            config.CreateMap<AcquaintanceSlot, AcquaintanceSlotViewDTO>();

            config
                .CreateMap<AcquaintanceSlotViewDTO, AcquaintanceSlot>()
                .ConvertUsing((dto, x, c) => Get((Document)c.Items["Document"], dto.Id));
                        
            config
                .CreateMap<System.Guid, AcquaintanceSlot>()
                .ConvertUsing((dto, x, c) => Get((Document)c.Items["Document"], dto));
        }

        private AcquaintanceSlot Get(Document document, System.Guid id)
        {
            // Gives null when no slot has the id, and throws if two slots share it.
            return document.Acquaintance.SingleOrDefault(x => x.Id == id);
        }
    }
}
