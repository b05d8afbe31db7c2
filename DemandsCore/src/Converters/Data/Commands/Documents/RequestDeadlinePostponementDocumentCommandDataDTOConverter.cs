/*
 * Data converter for the deadline postponement command. Both overrides only call the base
 * configuration, so this command and DTO pair is mapped exactly as DocumentCommandDataDTOConverter
 * sets it up.
 */
using AutoMapper;
using Demands.Core.Data.DTO.Commands.Documents;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Converters.Data.Commands.Documents;

public class RequestDeadlinePostponementDocumentCommandDataDTOConverter : DocumentCommandDataDTOConverter<RequestDeadlinePostponementDocumentCommand, RequestDeadlinePostponementDocumentCommandDataDTO>
{
    protected override void ConfigureFromDTO(
        IMappingExpression<RequestDeadlinePostponementDocumentCommandDataDTO, RequestDeadlinePostponementDocumentCommand> config)
    {
        base.ConfigureFromDTO(config);
    }

    protected override void ConfigureToDTO(
        IMappingExpression<RequestDeadlinePostponementDocumentCommand, RequestDeadlinePostponementDocumentCommandDataDTO> config)
    {
        base.ConfigureToDTO(config);
    }
}
