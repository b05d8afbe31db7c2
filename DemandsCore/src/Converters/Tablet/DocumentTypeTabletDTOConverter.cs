/*
 * Maps a DocumentType to its tablet DTO in one direction only, copying just Id, Name and
 * Description.
 */
using AutoMapper;
using Demands.Core.Model.DocumentTypes;
using Demands.Tablet.DTO.Document;

namespace Demands.Core.Converters.Tablet;

public class DocumentTypeTabletDTOConverter : AutomapperTabletDTOConverter<DocumentType, DocumentTypeTabletDTO>
{
    protected override bool OnlyConvertToDTO => true;
        
    protected override void ConfigureToDTO(IMappingExpression<DocumentType, DocumentTypeTabletDTO> config)
    {
        // ConvertUsing builds the whole DTO, so any other DTO members keep their default values.
        config.ConvertUsing((x,a) => new DocumentTypeTabletDTO
        {
            Id = x.Id,
            Name = x.Name,
            Description = x.Description,
        });
    }
}
