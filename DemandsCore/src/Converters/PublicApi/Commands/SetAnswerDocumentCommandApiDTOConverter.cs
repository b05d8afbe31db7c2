/*
 * Maps the command that sets a document's answer for the public API, on top of the shared document
 * command mapping, and sends the answer document as its identifier.
 */
using AutoMapper;
using Demands.Core.Model.Commands.Documents;
using Demands.DTO.Command;

namespace Demands.Core.Converters.PublicApi.Commands;

/// <summary>The answer travels by id; coming back, the handler attaches the answer document.</summary>
public class SetAnswerDocumentCommandApiDTOConverter : DocumentCommandApiDTOConverter<SetAnswerDocumentCommand, SetAnswerDocumentCommandApiDTO>
{
    protected override void ConfigureToDTO(IMappingExpression<SetAnswerDocumentCommand, SetAnswerDocumentCommandApiDTO> config)
    {
        // The base call comes first, so the document and profile ids are mapped as well.
        base.ConfigureToDTO(config);
        // Guid.Empty stands for no answer, so the mapping never reads Id from a null Answer.
        config.ForMember(x => x.AnswerDocumentId, x => x.MapFrom((c, _) => c.Answer != null ? c.Answer.Id : Guid.Empty));
    }

    protected override void ConfigureFromDTO(IMappingExpression<SetAnswerDocumentCommandApiDTO, SetAnswerDocumentCommand> config)
    {
        base.ConfigureFromDTO(config);
        config.ForMember(x => x.Answer, x => x.Ignore());
    }
}
