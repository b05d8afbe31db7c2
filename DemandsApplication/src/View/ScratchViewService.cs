using Demands.Application.Mobile.Services;
using Demands.Services;
using Demands.Services.Attachments;
using Demands.Services.DocumentParts;
using Demands.Services.Templates;

namespace Demands.Application.View
{
    /// <summary>
    /// The scratches (marks) signers left on a document and its attachments, for the web client: the
    /// full scratch file and whether the scratch viewer is shown or opened. Same rules as the
    /// mobile API, so the mobile service does the work.
    /// </summary>
    public class ScratchViewService : ScratchMobileService
    {
        public ScratchViewService(
            IDocumentService documentService,
            ScratchService scratchService,
            IPdfService pdfService,
            ITemplateRenderer templateRenderer,
            DocumentPartResolver partProvider,
            IAttachmentService attachmentService)
            : base(documentService, scratchService, pdfService, templateRenderer, partProvider, attachmentService)
        {
        }
    }
}
