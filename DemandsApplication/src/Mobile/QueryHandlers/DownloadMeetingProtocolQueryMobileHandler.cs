/*
 * Offers the shared mobile document download only for documents whose mobile DTO is a meeting
 * protocol, and copies that protocol's participants view mode into the draft. PDF building,
 * validation and watermarking are inherited unchanged from the generic download handler.
 */
using Demands.Core;
using Demands.Core.Configurations;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Mobile.DTO.Documents.MeetingProtocols;
using Demands.Mobile.DTO.Queries;
using Demands.Services;
using Demands.Services.Attachments;
using Demands.Services.DocumentParts;
using Demands.Services.Templates;

namespace Demands.Application.Mobile.QueryHandlers;

internal sealed class DownloadMeetingProtocolQueryMobileHandler
    : DownloadDocumentQueryMobileHandler<DownloadMeetingProtocolQueryMobileDTO>
{
    public DownloadMeetingProtocolQueryMobileHandler(
        IDocumentService documentService,
        IUserService userService,
        IAttachmentVerifier attachmentVerifier,
        IAttachmentService attachmentService,
        ScratchService scratchService,
        ITemplateRenderer templateRenderer,
        DocumentPartResolver partProvider,
        WatermarkConfiguration config,
        IWatermarkOverlayService watermarkOverlayService)
        : base(documentService, userService, attachmentVerifier, attachmentService, scratchService, templateRenderer, partProvider, config, watermarkOverlayService)
    {
    }

    /// <inheritdoc />
    protected override bool CanExecute(Document document, Profile profile)
    {
        // The base check runs first, so prepared and voided documents are rejected before any DTO
        // conversion.
        if (!base.CanExecute(document, profile))
        {
            return false;
        }
        
        // Any other mobile DTO type makes this handler unavailable for the document.
        return document.ToMobileDTO() is MeetingProtocolMobileDTO;
    }

    /// <inheritdoc />
    protected override void FillDraft(DownloadMeetingProtocolQueryMobileDTO draft, Document document, Profile profile)
    {
        // The cast expects a meeting protocol DTO; any other DTO type throws InvalidCastException.
        var meeting = (MeetingProtocolMobileDTO)document.ToMobileDTO();
        draft.ParticipantsViewModeInTemplate = meeting.ParticipantsViewModeInTemplate;
        base.FillDraft(draft, document, profile);
    }
}
