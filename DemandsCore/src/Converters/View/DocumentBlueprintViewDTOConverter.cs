/*
 * Configures the two-way AutoMapper mapping between a document blueprint and its view DTO. Going
 * out, access behaviour becomes a flag, and custom fields and implementors are converted by a
 * helper service and extensions. Coming in, the flag becomes a behaviour again, fields are
 * converted back and the HTML text is sanitized.
 */
namespace Demands.Core.Converters.View;

using Application.View.DTO;
using Application.View.DTO.Signatures;
using AutoMapper;
using Model;
using Model.Documents;
using Services;

public class DocumentBlueprintViewDTOConverter : AutomapperViewDTOConverter<DocumentBlueprint, DocumentBlueprintViewDTO>
{
    /// <summary>
    /// Both services are looked up through Service&lt;T&gt; on every access rather than held in a
    /// field.
    /// </summary>
    private static IDocumentFieldService DocumentFieldService => Service<IDocumentFieldService>.GetInstance();

    private static IHtmlSanitizer HtmlSanitizer => Service<IHtmlSanitizer>.GetInstance();

    public override void Configure(MapperConfigurationExpression config)
    {
        base.Configure(config);
        config.CreateMap<DocumentApprover, Application.View.DTO.Command.Documents.EditBaseDocumentCommandViewDTO.DocumentApproverViewDTO>().ReverseMap();
    }

    protected override void ConfigureToDTO(IMappingExpression<DocumentBlueprint, DocumentBlueprintViewDTO> config)
    {
        base.ConfigureToDTO(config);
        // True only for ConfigureAccess; any other behaviour value shows as unrestricted.
        config.ForMember(x => x.IsAccessRestricted, x => x.MapFrom((c, _) => c.AccessBehavior == DocumentAccessBehavior.ConfigureAccess));
        // Ignored members are left unset by this mapping, so AutoMapper does not try to fill them
        // by name.
        config.ForMember(x => x.HideInnerApprovement, x => x.Ignore());
        
        config.ForMember(x => x.ReadOnlyApproversIds, x => x.Ignore());

        // Conversion is keyed by the blueprint's document type id as well as the field values; the
        // reverse map below uses the same key.
        config.ForMember(x => x.CustomFields,
                         x => x.MapFrom((c, _) => DocumentFieldService.ConvertToViewDTO(c.DocumentTypeId, c.CustomFields)));
        config.ForMember(x => x.DocumentState, opts => opts.Ignore());

        config.ForMember(x => x.Commands, opts => opts.Ignore());
        config.ForMember(x => x.Queries, opts => opts.Ignore());
        config.ForMember(x => x.ImplementationTasks, x => x.MapFrom((b, _) => b.Implementors.ToImplementationTaskEditViewDTOs()));
    }

    protected override void ConfigureFromDTO(IMappingExpression<DocumentBlueprintViewDTO, DocumentBlueprint> config)
    {
        base.ConfigureFromDTO(config);

        // The round trip is lossy: a restricted flag restores ConfigureAccess, but every
        // unrestricted DTO becomes KeepDefault, whatever the entity held before.
        config.ForMember(x => x.AccessBehavior,
                         x => x.MapFrom((c, _) => c.IsAccessRestricted
                                          ? DocumentAccessBehavior.ConfigureAccess
                                          : DocumentAccessBehavior.KeepDefault));
        config.ForMember(x => x.CustomFields,
                         x => x.MapFrom((c, _) => DocumentFieldService.ConvertFromViewDTO(c.DocumentTypeId, c.CustomFields)));
        // Text from the DTO is sanitized while mapping in; ConfigureToDTO applies no sanitizing.
        config.ForMember(x => x.Text, x => x.MapFrom((c, _) => HtmlSanitizer.Sanitize(c.Text)));

        config.ForMember(x => x.Implementors, x => x.MapFrom((b, _) => b.ImplementationTasks.ToDocumentImplementors()));
    }
}
