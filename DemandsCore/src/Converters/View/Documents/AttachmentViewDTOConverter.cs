/*
 * Maps attachments to and from their view DTOs. On the way out, the stored file name is split into
 * a name and an extension. On the way in, the two are joined back, so a DTO produced here converts
 * back to the same file name.
 */
using System.Linq.Expressions;
using AutoMapper;
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Core.Model;

namespace Demands.Core.Converters.View.Documents;

public class AttachmentViewDTOConverter: AutomapperViewDTOConverter<Attachment, AttachmentViewDTO>
{
    protected override void ConfigureFromDTO(IMappingExpression<AttachmentViewDTO, Attachment> config)
    {
        base.ConfigureFromDTO(config);
        config.ForMember(x => x.Hash, x => { x.Ignore(); });
        config.ForMember(x => x.FileName, x =>
        {
            x.MapFrom(GetFileName);
        });
    }
    
    protected override void ConfigureToDTO(IMappingExpression<Attachment, AttachmentViewDTO> config)
    {
        base.ConfigureToDTO(config);
        
        config.ForMember(x => x.SameDocumentAttachment, x => { x.Ignore(); })
            .ForMember(x => x.Name, x => x.MapFrom((a, _) => Path.GetFileNameWithoutExtension(a.FileName)))
            .ForMember(x => x.Extension, x => x.MapFrom((a, _) => Path.GetExtension(a.FileName)));
    }
    
    /// <summary>
    /// Adds the dot only when it is missing: name "report" with "pdf" or ".pdf" both give
    /// "report.pdf", and an empty extension leaves just the name.
    /// </summary>
    private string GetFileName(AttachmentViewDTO dto, Attachment attachment)
    {
        var ext = dto.Extension.IsNullOrEmpty() || dto.Extension.StartsWith(".") ? dto.Extension : "." + dto.Extension;
        return dto.Name + ext;
    }
}
