using AutoMapper;
using Demands.Core.Model.Commands.Documents;
using Demands.DTO.Command;

namespace Demands.Core.Converters.PublicApi.Commands;

/// <summary>Registering a document; the nested create command only comes from the client.</summary>
public class RegisterDocumentCommandApiDTOConverter : DocumentCommandApiDTOConverter<RegisterDocumentCommand, RegisterDocumentCommandApiDTO>
{
    protected override void ConfigureToDTO(IMappingExpression<RegisterDocumentCommand, RegisterDocumentCommandApiDTO> config)
    {
        base.ConfigureToDTO(config);
        config.ForMember(x => x.CreateCommand, x => x.Ignore());
    }
}
