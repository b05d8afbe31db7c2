using AutoMapper;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Converters.View.Commands;

/// <summary>
/// The document edit form: the blank of a draft document and the form sent back. The drafts of the
/// document's other actions are put on the form by the view service, not taken from the command.
/// Receivers travel as approvers, the form's shape for them (see DocumentBlueprintViewDTO).
/// </summary>
public class EditDocumentCommandViewDTOConverter : DocumentCommandViewDTOConverter<EditDocumentCommand, EditDocumentCommandViewDTO>
{
    protected override void ConfigureToDTO(IMappingExpression<EditDocumentCommand, EditDocumentCommandViewDTO> config)
    {
        base.ConfigureToDTO(config);
        config
            .ForMember(x => x.Receivers, x => x.MapFrom((c, _) => c.Receivers.Select(a => new DocumentApprover { Appointment = a })))
            .ForMember(x => x.Commands, x => x.Ignore())
            .ForMember(x => x.Queries, x => x.Ignore());
    }

    protected override void ConfigureFromDTO(IMappingExpression<EditDocumentCommandViewDTO, EditDocumentCommand> config)
    {
        base.ConfigureFromDTO(config);
        config.ForMember(x => x.Receivers, x => x.MapFrom((c, _) => c.Receivers.Select(r => r.Appointment)));
    }
}
