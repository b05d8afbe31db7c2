/*
 * Converts any document command to a generic draft record and back. To the DTO, it finds the data
 * converter registered for the command's runtime type, converts the command to that typed DTO and
 * stores it as JSON, together with the resolver's type name, the author and the document ID. From
 * the DTO, the stored name selects the type and converter, and the JSON is deserialized into that
 * converter's DTO type and converted back. The author then becomes the command's Profile.
 */
using AutoMapper;
using Demands.Common;
using Demands.Core.Data.DTO.Commands;
using Demands.Core.Data.Extensions;
using Demands.Core.Model.Commands;
using Demands.Services;

namespace Demands.Core.Converters.Data.Commands;

public class DocumentCommandDraftDataDTOConverter : AutomapperDataDTOConverter<DocumentCommand, CommandDraftDataDTO>
{
    private IJsonSerializer JsonSerializer =>
        Core.Service<IJsonSerializer>.GetInstance();
    private IDocumentCommandTypeNameResolver DocumentCommandTypeNameResolver =>
        Core.Service<IDocumentCommandTypeNameResolver>.GetInstance();

    protected override void ConfigureToDTO(IMappingExpression<DocumentCommand, CommandDraftDataDTO> config)
    {
        base.ConfigureToDTO(config);
        
        // ConvertUsing hands the whole conversion to ConvertToDTO, so member mappings from the
        // base setup are not applied.
        config.ConvertUsing(x => ConvertToDTO(x));
    }

    protected override void ConfigureFromDTO(IMappingExpression<CommandDraftDataDTO, DocumentCommand> config)
    {
        base.ConfigureFromDTO(config);
        
        config.ConvertUsing(x => ConvertFromDTO(x));
    }

    private CommandDraftDataDTO ConvertToDTO(DocumentCommand command)
    {
        var type = command.GetType();
        // Single throws when no converter, or more than one, is registered for the concrete
        // command type.
        var converter = Core.Service<Core.DTOConverter>.GetInstance().GetByObjectType(DTOConverterMark.DataDTOConvert, type).Single();
        var dto = converter.ConvertToDTO(command);
        
        return new CommandDraftDataDTO()
        {
            Id = command.Id,
            CommandType = DocumentCommandTypeNameResolver.GetName(type),
            Author = command.Profile.ToDataDTO(),
            DocumentId = command.Document.Id,
            ValueJson = JsonSerializer.Serialize(dto),
        };
    }

    private DocumentCommand ConvertFromDTO(CommandDraftDataDTO dto)
    {
        var type = DocumentCommandTypeNameResolver.GetType(dto.CommandType);
        var converter = Core.Service<Core.DTOConverter>.GetInstance().GetByObjectType(DTOConverterMark.DataDTOConvert, type).Single();
        var dtoObject = JsonSerializer.Deserialize(dto.ValueJson, converter.DTOType);
        var command = (DocumentCommand)converter.ConvertFromDTO(dtoObject, null);
        // Set after the typed conversion, so the draft's Author overrides any Profile that
        // conversion produced.
        command.Profile = dto.Author.FromDataDTO();
        return command;
    }
}
