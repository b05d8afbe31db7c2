/*
 * A one-way Scratch-to-DTO map that keeps the base configuration and adds the attachment's id.
 */
using AutoMapper;
using Demands.Core.Converters;
using Demands.Core.Model;
using Demands.Tablet.DTO.Document;

namespace Demands.Core.Converters.Tablet;

public class ScratchTabletDTOConverter : AutomapperTabletDTOConverter<Scratch, ScratchTabletDTO>
{
    protected override bool OnlyConvertToDTO => true;

    protected override void ConfigureToDTO(IMappingExpression<Scratch, ScratchTabletDTO> config)
    {
        base.ConfigureToDTO(config);

        config.ForMember(x => x.AttachmentId, x =>
        {
            // The null-conditional gives a scratch without an attachment a null AttachmentId
            // instead of throwing.
            x.MapFrom((s, _) => s.Attachment?.Id);
        });
    }
}
