using AutoMapper;
using Demands.Application.View.DTO.DocumentDetails;

namespace Demands.Core.Converters.View.Documents;

/// <summary>
/// A document with its details for the web client; members map by name, the document by its own
/// converter. What depends on the asking profile (drafts, slot lists, discussion counts, scratch
/// viewer) the details query handler fills in.
/// </summary>
public class DocumentDetailsViewDTOConverter : AutomapperViewDTOConverter<Model.DocumentDetails, DocumentDetailsViewDTO>
{
    protected override bool OnlyConvertToDTO => true;

    protected override void ConfigureToDTO(IMappingExpression<Model.DocumentDetails, DocumentDetailsViewDTO> config)
    {
        base.ConfigureToDTO(config);
        config.ForMember(x => x.Commands, x => x.Ignore())
            .ForMember(x => x.Queries, x => x.Ignore())
            .ForMember(x => x.SignatureSlotListTypes, x => x.Ignore())
            .ForMember(x => x.UnreadDiscussionMessagesCount, x => x.Ignore())
            .ForMember(x => x.DiscussionMessagesCount, x => x.Ignore())
            .ForMember(x => x.DiscussionMessagesAttachmentsCount, x => x.Ignore())
            .ForMember(x => x.CanSendDiscussionMessage, x => x.Ignore())
            .ForMember(x => x.ProfileId, x => x.Ignore())
            .ForMember(x => x.ShowScratchViewer, x => x.Ignore())
            .ForMember(x => x.OpenScratchViewer, x => x.Ignore());
    }
}
