using AutoMapper;
using Demands.Application.View.DTO.Command;
using Demands.Core.Model.Commands;

namespace Demands.Core.Converters.View.Commands;

/// <summary>
/// The web client form of every document command with none of its own (the converter lookup falls
/// back to the base command type): its type, document, profile and comment. Only to the client.
/// </summary>
public class DocumentCommandSummaryViewDTOConverter : DocumentCommandViewDTOConverter<DocumentCommand, DocumentCommandSummaryViewDTO>
{
    protected override bool OnlyConvertToDTO => true;

    protected override void ConfigureToDTO(IMappingExpression<DocumentCommand, DocumentCommandSummaryViewDTO> config)
    {
        base.ConfigureToDTO(config);
        config
            .ConstructUsing(x => new DocumentCommandSummaryViewDTO(x.GetType()))
            .ForMember(x => x.Comment, x => x.MapFrom((c, _) => c.GetComment()));
    }
}
