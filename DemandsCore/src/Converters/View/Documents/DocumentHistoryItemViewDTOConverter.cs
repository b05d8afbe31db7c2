/*
 * Turns a document history entry into a view DTO, with the command part produced by whichever view
 * converter is registered for the command's runtime type. The map is set up directly with a single
 * conversion delegate instead of through the base configuration hooks, and only in the
 * entity-to-DTO direction.
 */
using AutoMapper;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command;
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Core.Model;

namespace Demands.Core.Converters.View.Documents;

public class DocumentHistoryItemViewDTOConverter: AutomapperViewDTOConverter<DocumentHistoryItem, CommandDocumentHistoryItemViewDTO>
{
    public override void Configure(MapperConfigurationExpression config)
    {
        config.CreateMap<DocumentHistoryItem, CommandDocumentHistoryItemViewDTO>()
            .ConvertUsing(ToDTO);
    }

    private CommandDocumentHistoryItemViewDTO ToDTO(DocumentHistoryItem entity, CommandDocumentHistoryItemViewDTO dto)
    {
        // The runtime type of the command picks the converter; a command type with no view
        // converter of its own gets the base command type's.
        var type = entity.Command.GetType();
        // First throws if no view converter is found for the type, and the cast fails if that
        // converter's result is not a command view DTO.
        var commandViewDto = (DocumentCommandViewDTO)Service<DTOConverter>.GetInstance()
            .GetByObjectType(DTOConverterMark.View, type)
            .First().ConvertToDTO(entity.Command);
        
        return new CommandDocumentHistoryItemViewDTO
        {
            Profile = entity.Profile.ToViewDTO(),
            Date = entity.Date,
            CommandType = commandViewDto.Type,
            CommandViewDTO = commandViewDto
        };
    }
}
