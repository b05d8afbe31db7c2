/*
 * Converts document info both ways by hand, with whole-object conversion delegates installed after
 * the base setup. The document type travels as its id and is resolved back through the document
 * type provider. Custom fields are translated by the field service, using that type id in each
 * direction.
 */
using AutoMapper;
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Core.Converters;
using Demands.Core.Model;
using Demands.Core.Model.DocumentTypes;
using Demands.Services.Types;

namespace Demands.Core.Converters.View.Documents;

public class DocumentInfoViewDTOConverter: AutomapperViewDTOConverter<DocumentInfo, DocumentInfoViewDTO>
{
    private static IDocumentTypeProvider DocumentTypes => Service<IDocumentTypeProvider>.GetInstance();
    private static IDocumentFieldService DocumentFieldService => Service<IDocumentFieldService>.GetInstance();
    protected override void ConfigureToDTO(IMappingExpression<DocumentInfo, DocumentInfoViewDTO> config)
    {
        base.ConfigureToDTO(config);
        config.ConvertUsing(ToDTO);
    }

    protected override void ConfigureFromDTO(IMappingExpression<DocumentInfoViewDTO, DocumentInfo> config)
    {
        base.ConfigureFromDTO(config);
        config.ConvertUsing(FromDTO);
    }

    /// <summary>
    /// A null entity maps to null rather than to an empty DTO; the type id is read twice, once for
    /// the DTO and once to interpret the custom fields.
    /// </summary>
    private DocumentInfoViewDTO ToDTO(DocumentInfo self, DocumentInfoViewDTO dto)
    {
        if (self == null)
            return null;
        
        return new DocumentInfoViewDTO
        {
            Id = self.Id,
            Title = self.Title,
            TypeId =  self.Type.Id,
            Number = self.Number.ToString(),
            CustomFields = DocumentFieldService.ConvertToViewDTO(self.Type.Id, self.CustomFields)
        };
    }

    private DocumentInfo FromDTO(DocumentInfoViewDTO self, DocumentInfo info)
    {
        if (self == null)
            return null;
        
        // The number goes out as text via ToString and is read back with ParseExact, so the DTO
        // must keep the number in the form ToString produced.
        return new DocumentInfo
        {
            Id = self.Id,
            Title = self.Title,
            Type = DocumentTypes.GetType(self.TypeId),
            Number = DocumentNumber.ParseExact(self.Number),
            CustomFields = DocumentFieldService.ConvertFromViewDTO(self.TypeId, self.CustomFields)
        };
    }
}
