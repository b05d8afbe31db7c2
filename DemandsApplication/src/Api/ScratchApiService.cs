/*
 * Serves document and attachment downloads. Each download first loads the document by id, treats a
 * missing or deleted one as not found, and checks access against the user's aggregated profile
 * before any content is read. A document's PDF is produced from its resolved template part. The
 * signature-region variant reuses that download, runs detection on the same stream and returns the
 * PDF bytes together with the regions.
 */
using Demands.Core.Model.Extensions;
using Demands.Core.Model;
using Demands.Services;
using Demands.Services.Attachments;
using Demands.Services.DocumentParts;
using Demands.Services.Templates;
using Demands.DTO;
using Demands.DTO.DocumentDetails;

namespace Demands.Application.Api;

public class ScratchApiService : BaseService
{
	private ScratchService scratchService;
	private IDocumentService documentService;
	private ISignatureRegionDetectorApiService signatureRegionDetector;
	private IAttachmentService attachmentService;
	private DocumentPartResolver partProvider;
	private IDocumentTemplateService documentTemplateService;

	public ScratchApiService(ScratchService scratchService, IDocumentService documentService,
		ISignatureRegionDetectorApiService signatureRegionDetector,
		IAttachmentService attachmentService, DocumentPartResolver partProvider,
		IDocumentTemplateService documentTemplateService)
	{
		this.scratchService = scratchService;
		this.documentService = documentService;
		this.signatureRegionDetector = signatureRegionDetector;
		this.attachmentService = attachmentService;
		this.partProvider = partProvider;
		this.documentTemplateService = documentTemplateService;
	}

	public List<string> GetSupportedAttachmentExtensions()
	{
		return scratchService.GetSupportedAttachmentExtensions();
	}

	public async Task<AttachmentFile> DownloadDocument(Guid documentId, CancellationToken ct)
	{
		var document = await documentService.Get(documentId);
		// A deleted document is reported the same way as one that does not exist, with
		// KeyNotFoundException.
		if (document == null || document.State == DocumentState.Deleted)
			throw new KeyNotFoundException();

		document.GetProfileAndEnsureAccess(User.AggregatedProfile);
		var part = partProvider.ResolveDocumentTemplate(document);
		var memoryStream = await documentTemplateService.GetPdfAsync(part, ct);
		// Id is a new Guid on every call, not the document id, and the file name is the document
		// number plus ".pdf", so number 42 gives "42.pdf".
		return new AttachmentFile
		{
			Id = Guid.NewGuid(),
			FileName = document.Number + ".pdf",
			FileStream = memoryStream,
		};
	}

	public async Task<DocumentFileApiDTO> DownloadDocumentWithSignatureRegions(DownloadDocumentApiDTO dto,
		CancellationToken ct)
	{
		var templateDocument = await DownloadDocument(dto.DocumentId, ct);
		// Detection runs on the stream first; only afterwards is the same stream read into the
		// returned byte array.
		var regions = signatureRegionDetector.GetFromPDF(templateDocument.FileStream);
		return new DocumentFileApiDTO
		{
			Value = templateDocument.FileStream.ReadFully(),
			SignatureRegions = regions.ToArray()
		};
	}

	public async Task<AttachmentFile> DownloadAttachment(Guid documentId, Guid attachmentId)
	{
		var document = await documentService.Get(documentId);
		if (document == null || document.State == DocumentState.Deleted)
			throw new KeyNotFoundException();

		document.GetProfileAndEnsureAccess(User.AggregatedProfile);
		var attachment = document.GetAttachment(attachmentId);
		// A null attachment gets the same KeyNotFoundException as a missing document.
		if (attachment == null)
			throw new KeyNotFoundException();

		return await attachmentService.Download(attachment, options => options.Inline());
	}
}
