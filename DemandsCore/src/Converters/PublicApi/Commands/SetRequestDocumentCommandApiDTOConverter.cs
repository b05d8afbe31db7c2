/*
 * Maps the command that sets a document's request for the public API, on top of the shared
 * document command mapping, and sends the request document as its identifier.
 */
using AutoMapper;
using Demands.Core.Model.Commands.Documents;
using Demands.DTO.Command;

namespace Demands.Core.Converters.PublicApi.Commands;

/// <summary>The request travels by id; coming back, the handler attaches the request document.</summary>
public class SetRequestDocumentCommandApiDTOConverter : DocumentCommandApiDTOConverter<SetRequestDocumentCommand, SetRequestDocumentCommandApiDTO>
{
    protected override void ConfigureToDTO(IMappingExpression<SetRequestDocumentCommand, SetRequestDocumentCommandApiDTO> config)
    {
        // The base call comes first, so the document and profile ids are mapped as well.
        base.ConfigureToDTO(config);
        // Guid.Empty stands for no request, so the mapping never reads Id from a null Request.
        config.ForMember(x => x.RequestDocumentId, x => x.MapFrom((c, _) => c.Request != null ? c.Request.Id : Guid.Empty));
    }

    protected override void ConfigureFromDTO(IMappingExpression<SetRequestDocumentCommandApiDTO, SetRequestDocumentCommand> config)
    {
        base.ConfigureFromDTO(config);
        config.ForMember(x => x.Request, x => x.Ignore());
    }
}
