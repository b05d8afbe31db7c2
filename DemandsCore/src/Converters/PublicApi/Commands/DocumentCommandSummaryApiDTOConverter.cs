using AutoMapper;
using Demands.Core.Model.Commands;
using Demands.DTO.Command;

namespace Demands.Core.Converters.PublicApi.Commands;

/// <summary>
/// The public API form of every document command with none of its own (the converter lookup falls
/// back to the base command type): its type, document, profile and comment. Only to the client.
/// </summary>
public class DocumentCommandSummaryApiDTOConverter : DocumentCommandApiDTOConverter<DocumentCommand, DocumentCommandSummaryApiDTO>
{
    protected override bool OnlyConvertToDTO => true;

    protected override void ConfigureToDTO(IMappingExpression<DocumentCommand, DocumentCommandSummaryApiDTO> config)
    {
        base.ConfigureToDTO(config);
        config
            .ConstructUsing(x => new DocumentCommandSummaryApiDTO(x.GetType()))
            .ForMember(x => x.Comment, x => x.MapFrom((c, _) => c.GetComment()));
    }
}
