using AutoMapper;
using Demands.Application.Mobile;
using Demands.Core.Model;
using Demands.Mobile.DTO;
using Demands.Mobile.DTO.Command;

using System.Linq;

namespace Demands.Core.Converters.Mobile
{
    /// <summary>
    /// Maps history entries only toward the mobile shape; no reverse map is set up.
    /// </summary>
    public class DocumentHistoryItemMobileDTOConverter : AutomapperMobileDTOConverter<DocumentHistoryItem, CommandDocumentHistoryItemMobileDTO>
    {
        public override void Configure(MapperConfigurationExpression config)
        {
            config.CreateMap<DocumentHistoryItem, CommandDocumentHistoryItemMobileDTO>()
                .ConvertUsing(ToDTO);
        }
        
        private CommandDocumentHistoryItemMobileDTO ToDTO(DocumentHistoryItem entity, CommandDocumentHistoryItemMobileDTO dto)
        {
            var commandType = entity.Command.GetType();
            // The command is converted by the first mobile converter registered for its runtime
            // type; a command with none has no mobile form (null), and the result must be a
            // DocumentCommandMobileDTO or the cast throws.
            var converter = Service<DTOConverter>.GetInstance().GetByObjectType(DTOConverterMark.Mobile, commandType).FirstOrDefault();
            if (converter == null)
                return null;
            var commandMobileDTO = (DocumentCommandMobileDTO)converter.ConvertToDTO(entity.Command);

            return new CommandDocumentHistoryItemMobileDTO
            {
                Profile = entity.Profile.ToMobileDTO(),
                Date = entity.Date,
                CommandType = commandMobileDTO.CommandTypeName,
                CommandMobileDTO = commandMobileDTO
            };
        }
    }
}
