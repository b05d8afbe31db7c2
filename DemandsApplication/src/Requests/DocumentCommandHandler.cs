using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Request;
using Demands.Services;
using Demands.Services.Exceptions;

namespace Demands.Application.Requests;

/// <summary>
/// Base of the commands on one document (view and mobile): loads the document by the request's
/// document id, runs the command under the request's profile, and saves drafts of the command.
/// </summary>
public abstract class DocumentCommandHandler<TCommand, TDocument> : RequestHandler<TCommand>, IDocumentRequestHandler, IDocumentCommandDraftHandler
	where TCommand : IDocumentCommandDTO, new()
	where TDocument : Document
{
	protected DocumentCommandHandler(IUserService userService, IDocumentService documentService)
	{
		UserService = userService;
		DocumentService = documentService;
	}

	protected IUserService UserService { get; }

	protected IDocumentService DocumentService { get; }

	protected User User => UserService.User;

	protected CommandDraftService CommandDraftService { get; } = new();

	public override async Task<object> ExecuteAsync(TCommand request, CancellationToken ct)
	{
		var document = await GetDocument(request);
		await ExecuteAsync(request, document, ct);
		return null;
	}

	/// <summary>Stores the command as a draft of its author and returns the stored draft.</summary>
	public async Task<TCommand> SaveDraftAsync(TCommand request)
	{
		var document = await GetDocument(request);
		return await SaveDraftAsync(request, document);
	}

	protected abstract Task ExecuteAsync(TCommand request, TDocument document, CancellationToken ct);

	protected abstract Task<TCommand> SaveDraftAsync(TCommand request, TDocument document);

	/// <summary>The drafts of the command the current operation profile may send for the document.</summary>
	public abstract IReadOnlyCollection<TCommand> GetDrafts(TDocument document);

	async Task<IDocumentCommandDTO> IDocumentCommandDraftHandler.SaveDraftAsync(IDocumentCommandDTO request)
		=> await SaveDraftAsync((TCommand)request);

	IEnumerable<IDocumentRequestDTO> IDocumentRequestHandler.GetDrafts(Document document)
		=> document is TDocument typed ? GetDrafts(typed).Cast<IDocumentRequestDTO>() : Enumerable.Empty<IDocumentRequestDTO>();

	/// <summary>The document of the request, with the request's profile set as the operation profile.</summary>
	private async Task<TDocument> GetDocument(TCommand request)
	{
		var profile = User.AggregatedProfile.Profiles.SingleOrDefault(x => x.Id == request.ProfileId);
		if (profile == null)
			throw new LackPermissionException();

		User.SetOperationProfile(profile);
		var document = await DocumentService.Get(request.DocumentId);
		// The edit form of a new document (its blank) creates the document on its first save.
		if (document == null && request is View.DTO.Command.Documents.EditDocumentCommandViewDTO)
			document = await DocumentService.CreateNewDocument(
				Core.Service<Services.Types.IDocumentTypeProvider>.GetInstance().GetType(request.DocumentTypeId), profile, request.DocumentId);

		return document as TDocument ?? throw new DocumentNotFoundException();
	}
}
