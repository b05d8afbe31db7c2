/*
 * Converts document info to its mobile DTO and back with hand-written conversions instead of
 * member mapping, passing null through as null in both directions. The number travels as a string
 * and is parsed back exactly. Custom fields are converted by the field service according to the
 * document type id.
 */
using AutoMapper;
using Demands.Core.Model;
using Demands.Core.Model.DocumentTypes;
using Demands.Mobile.DTO.Documents;
using Demands.Services.Types;

namespace Demands.Core.Converters.Mobile
{
    public class DocumentInfoMobileDTOConverter : AutomapperMobileDTOConverter<DocumentInfo, DocumentInfoMobileDTO>
    {
        /// <summary>
        /// Both services are looked up from the service locator on each access.
        /// </summary>
        static IDocumentTypeProvider DocumentTypes => Service<IDocumentTypeProvider>.GetInstance();
        static IDocumentFieldMobileService DocumentFieldService => Service<IDocumentFieldMobileService>.GetInstance();

        protected override void ConfigureToDTO(IMappingExpression<DocumentInfo, DocumentInfoMobileDTO> config)
        {
            base.ConfigureToDTO(config);
            config.ConvertUsing(ToDTO);
        }

        protected override void ConfigureFromDTO(IMappingExpression<DocumentInfoMobileDTO, DocumentInfo> config)
        {
            base.ConfigureFromDTO(config);
            config.ConvertUsing(FromDTO);
        }

        private DocumentInfoMobileDTO ToDTO(DocumentInfo self, DocumentInfoMobileDTO dto) => self is null ? null : new DocumentInfoMobileDTO
        {
            Id = self.Id,
            Title = self.Title,
            TypeId = self.Type.Id,
            Number = self.Number.ToString(),
            CustomFields = DocumentFieldService.ConvertToMobileDTO(self.Type.Id, self.CustomFields)
        };

        /// <summary>
        /// The type is resolved from TypeId through the provider instead of being taken from the
        /// DTO. The number string is parsed back with DocumentNumber.ParseExact.
        /// </summary>
        private DocumentInfo FromDTO(DocumentInfoMobileDTO self, DocumentInfo info) => self is null ? null : new DocumentInfo
        {
            Id = self.Id,
            Title = self.Title,
            Type = DocumentTypes.GetType(self.TypeId),
            Number = DocumentNumber.ParseExact(self.Number),
            CustomFields = DocumentFieldService.ConvertFromMobileDTO(self.TypeId, self.CustomFields)
        };
    }
}
