/*
 * Converts a DocumentInfo to and from its API DTO by hand through ConvertUsing, so only Id and
 * Number are carried, and a null source maps to null in both directions.
 */
using Demands.Core.Converters.PublicApi;
using Demands.Core.Model;
using Demands.Core.Model.DocumentTypes;
using Demands.DTO.DocumentDetails;
using AutoMapper;

namespace Demands.Core.Converters.PublicApi.Documents
{
    public class DocumentInfoApiDTOConverter : AutomapperApiDTOConverter<DocumentInfo, DocumentInfoApiDTO>
    {
        protected override void ConfigureToDTO(IMappingExpression<DocumentInfo, DocumentInfoApiDTO> config)
        {
            base.ConfigureToDTO(config);
            config.ConvertUsing(ToDTO);
        }
        
        protected override void ConfigureFromDTO(IMappingExpression<DocumentInfoApiDTO, DocumentInfo> config)
        {
            base.ConfigureFromDTO(config);
            config.ConvertUsing(FromDTO);
        }
        
        /// <summary>
        /// The second parameter is the destination AutoMapper offers, and it is not used. Each
        /// non-null source gets a fresh DTO with Number rendered as text.
        /// </summary>
        private DocumentInfoApiDTO ToDTO
        (
            DocumentInfo self, DocumentInfoApiDTO a)
        {
            if (self == null)
            {
                return null;
            }
            
            return new DocumentInfoApiDTO()
            {
                Id = self.Id,
                Number = self.Number.ToString()
            };
        }
        
        /// <summary>
        /// Number is read back with DocumentNumber.ParseExact, so it has to be in the format that
        /// ToDTO's ToString writes; Id is copied as is.
        /// </summary>
        private DocumentInfo FromDTO
        (
            DocumentInfoApiDTO self, DocumentInfo a)
        {
            if (self == null)
            {
                return null;
            }
            
            return new DocumentInfo()
            {
                Id = self.Id,
                Number = DocumentNumber.ParseExact(self.Number)
            };
        }
    }
}
