/*
 * Uses the generic two-way attachment mapping, except that mapping a tablet DTO back to an
 * attachment leaves the entity's Hash unmapped.
 */
using AutoMapper;
using Demands.Core.Model;
using Demands.Tablet.DTO.Document;
using Demands.Storage;

namespace Demands.Core.Converters.Tablet
{
    public class AttachmentTabletDTOConverter : AutomapperTabletDTOConverter<Attachment, AttachmentTabletDTO>
    {
        protected override void ConfigureFromDTO(IMappingExpression<AttachmentTabletDTO, Attachment> config)
        {
            base.ConfigureFromDTO(config);

            config.ForMember(x => x.Hash, x => x.Ignore());
        }
    }
}
