/*
 * Converts a document history entry into its API DTO, pairing the acting profile and date with the
 * converted command. The command goes through the API converter matching its runtime type, and its
 * Type is copied up as CommandType.
 */
using AutoMapper;
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Documents;
using Demands.DTO.Command;
using Demands.DTO.DocumentDetails;
using Demands.Application.Api;
using Solo;
using System.Linq;

namespace Demands.Core.Converters.PublicApi.Documents
{
    public class DocumentHistoryItemApiDTOConverter :
        AutomapperApiDTOConverter<DocumentHistoryItem, DocumentHistoryItemApiDTO>
    {
        public override void Configure(MapperConfigurationExpression config)
        {
            config.CreateMap<DocumentHistoryItem, DocumentHistoryItemApiDTO>()
                .ConvertUsing(ToDTO);
        }

        /// <summary>
        /// Every history command type must have exactly one API converter (its own, or else the base
        /// command type's); Single throws when there are several.
        /// </summary>
        private DocumentHistoryItemApiDTO ToDTO(DocumentHistoryItem entity, DocumentHistoryItemApiDTO a)
        {
            var commandType = entity.Command.GetType();
            // Single also throws when no converter is found, so an unregistered command type fails
            // the whole conversion instead of being skipped as the details converter does.
            var converter = Service<DTOConverter>.GetInstance().GetByObjectType(DTOConverterMark.Api, commandType).Single();
            // The cast requires the converter to return a DocumentCommandApiDTO; any other result
            // throws InvalidCastException.
            var commandApiDTO = (DocumentCommandApiDTO)converter.ConvertToDTO(entity.Command);
            var dtoresult = new DocumentHistoryItemApiDTO()
            {
                Profile = entity.Profile.ToApiDTO(),
                Date = entity.Date,
                CommandType = commandApiDTO.Type,
                CommandApiDTO = commandApiDTO
            };
            return dtoresult;
        }
    }
}
