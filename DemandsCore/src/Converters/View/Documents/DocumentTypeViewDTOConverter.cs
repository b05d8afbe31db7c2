/*
 * Converts document types to view DTOs by copying id, name, description and category. The reverse
 * direction looks the type up by id in the document type provider.
 */
using AutoMapper;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.DocumentLists;
using Demands.Core.Model.DocumentTypes;
using Demands.Services.Types;

namespace Demands.Core.Converters.View.Documents;

public class DocumentTypeViewDTOConverter: AutomapperViewDTOConverter<DocumentType, DocumentTypeViewDTO>
{
    private static IDocumentTypeProvider DocumentTypeProvider => Service<IDocumentTypeProvider>.GetInstance();

    protected override void ConfigureToDTO(IMappingExpression<DocumentType, DocumentTypeViewDTO> config)
    {
        config.ConvertUsing((x,_) => new DocumentTypeViewDTO
        {
            Id = x.Id,
            Name = x.Name,
            Description = x.Description,
            Category = x.Category,
        });
    }

    protected override void ConfigureFromDTO(IMappingExpression<DocumentTypeViewDTO, DocumentType> config)
    {
        // Only the DTO's Id is used; a changed name, description or category in the DTO is
        // ignored.
        config.ConvertUsing(x => DocumentTypeProvider.GetType(x.Id));
    }
}
