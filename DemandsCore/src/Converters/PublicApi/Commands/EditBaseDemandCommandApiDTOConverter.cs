using AutoMapper;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.DTO.Command;

namespace Demands.Core.Converters.PublicApi.Commands;

/// <summary>
/// The card of a document (create and edit): the type's own fields go in their API form, by the
/// document type's field converters; coming back, the document type is the document's own.
/// </summary>
public class EditBaseDemandCommandApiDTOConverter<TCommand, TCommandApiDTO> : DocumentCommandApiDTOConverter<TCommand, TCommandApiDTO>
    where TCommand : EditBaseDocumentCommand
    where TCommandApiDTO : EditBaseDemandCommandApiDTO
{
    private static IDocumentFieldService DocumentFieldService => Service<IDocumentFieldService>.GetInstance();

    protected override void ConfigureToDTO(IMappingExpression<TCommand, TCommandApiDTO> config)
    {
        base.ConfigureToDTO(config);
        config.ForMember(x => x.CustomFields, x => x.MapFrom((c, _) =>
            DocumentFieldService.ConvertToApiDTO(c.DocumentType?.Id ?? c.Document?.Type?.Id ?? Guid.Empty,
                c.CustomFields ?? new Dictionary<string, object>())));
    }

    protected override void ConfigureFromDTO(IMappingExpression<TCommandApiDTO, TCommand> config)
    {
        base.ConfigureFromDTO(config);
        config
            .ForMember(x => x.DocumentType, x => x.MapFrom((_, _, _, c) => DocumentOf(c)?.Type))
            .ForMember(x => x.CustomFields, x => x.MapFrom((dto, _, _, c) =>
                DocumentFieldService.ConvertFromApiDTO(DocumentOf(c)?.Type?.Id ?? dto.DocumentType?.Id ?? Guid.Empty,
                    dto.CustomFields ?? new Dictionary<string, object>())));
    }

    private static Document DocumentOf(ResolutionContext context) =>
        context.TryGetItems(out var items) && items.TryGetValue("Document", out var document) ? document as Document : null;
}
