using AutoMapper;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Converters.View.Commands;

/// <summary>
/// The document edit form: the blank of a draft document and the form sent back. The drafts of the
/// document's other actions are put on the form by the view service, not taken from the command.
/// </summary>
public class EditDocumentCommandViewDTOConverter : DocumentCommandViewDTOConverter<EditDocumentCommand, EditDocumentCommandViewDTO>
{
    protected override void ConfigureToDTO(IMappingExpression<EditDocumentCommand, EditDocumentCommandViewDTO> config)
    {
        base.ConfigureToDTO(config);
        config
            .ForMember(x => x.Commands, x => x.Ignore())
            .ForMember(x => x.Queries, x => x.Ignore());
    }
}
