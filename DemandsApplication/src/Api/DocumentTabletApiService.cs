/*
 * Serves document details, command lists, command execution and PDF download to tablet clients.
 * Each call that takes a document id loads the document and throws DocumentNotFoundException when
 * it is missing. It then switches the current user to the profile GetProfileAndSetUserProfile
 * finds on that document before doing its work, so later steps run under that profile.
 */
using Demands.Core.Model.Extensions;
using Demands.Services;
using Demands.Services.DocumentParts;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;
using Demands.Services.Templates;
using Demands.DTO.Command;
using Demands.DTO.DocumentDetails;

namespace Demands.Application.Api;

public class DocumentTabletApiService : TabletApiService
{
	private IDocumentService api;
	private IDocumentTemplateService documentTemplateService;
	private DocumentPartResolver partProvider;

	public DocumentTabletApiService(IDocumentService documentApi,
		IDocumentTemplateService documentTemplateService,
		DocumentPartResolver partProvider)
	{
		this.api = documentApi;
		this.documentTemplateService = documentTemplateService;
		this.partProvider = partProvider;
	}

	public async Task<DocumentDetailsApiDTO> GetDetails(Guid id)
	{
		var document = await api.Get(id);
		if (document == null)
			throw new DocumentNotFoundException();

		GetProfileAndSetUserProfile(document);

		return document.ToDetailsApiDTO();
	}

	public async Task<List<DocumentCommandApiDTO>> GetExecutableCommands(Guid documentId)
	{
		var document = await api.Get(documentId);
		if (document == null)
			throw new DocumentNotFoundException();

		// If the real employee has no profile on the document, an empty list is returned and the
		// user profile is never switched.
		var profile = document.GetProfile(User.AggregatedProfile.MainProfile.RealEmployee);
		if (profile == null)
			return [];

		GetProfileAndSetUserProfile(document);

		return api.GetAllCommandsBlanksFor(document, profile)
			.Select(x => x.ToApiDTO())
			.ToList();
	}

	public async Task ExecuteCommand(DocumentCommandApiDTO apiDTO)
	{
		// The profile id comes from the DTO itself, so no document is loaded or checked here.
		SetUserProfile(apiDTO.ProfileId);

		var apiHandler = new DocumentCommandApiHandler();
		await apiHandler.Handle(apiDTO);
	}

	public async Task<Core.Model.AttachmentFile> Download(DownloadDocumentApiDTO dto, CancellationToken ct)
	{
		var document = await api.Get(dto.DocumentId);
		if (document == null)
			throw new DocumentNotFoundException();

		GetProfileAndSetUserProfile(document);

		var part = partProvider.ResolveDocumentTemplate(document);
		var memoryStream = await documentTemplateService.GetPdfAsync(part, ct);
		// An empty PDF stream is treated as a failure. A non-empty stream is returned under a name
		// built from the document number, so number 42 gives 42.pdf.
		if (memoryStream.Length == 0)
		{
			throw new InvalidOperationException();
		}

		return new Core.Model.AttachmentFile($"{document.Number}.pdf", memoryStream);
	}
}
