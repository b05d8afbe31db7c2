using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Request;
using Demands.Services;
using Demands.Services.Exceptions;

namespace Demands.Application.Requests;

/// <summary>
/// Base of the queries on one document (view and mobile). The document and its details are loaded
/// by the request's document id; the request's profile must be one of the user's and allowed to
/// run the query on the document. Handlers override one of Execute / ExecuteAsync.
/// </summary>
public abstract class DocumentQueryHandler<TQuery, TDocument> : RequestHandler<TQuery>, IDocumentRequestHandler
	where TQuery : IDocumentQueryDTO, new()
	where TDocument : Document
{
	private IDocumentService _documentService;
	private IUserService _userService;

	protected DocumentQueryHandler(IDocumentService documentService, IUserService userService)
	{
		_documentService = documentService;
		_userService = userService;
	}

	/// <summary>For handlers built without injection: the services come from the container on use.</summary>
	protected DocumentQueryHandler()
	{
	}

	protected IDocumentService DocumentService => _documentService ??= Service<IDocumentService>.GetInstance();

	protected IUserService UserService => _userService ??= Service<IUserService>.GetInstance();

	protected User User => UserService.User;

	public override async Task<object> ExecuteAsync(TQuery request, CancellationToken ct)
	{
		var details = await DocumentService.GetDetails(request.DocumentId);
		if (details?.Document is not TDocument document)
			throw new DocumentNotFoundException();

		var profile = User.AggregatedProfile.Profiles.SingleOrDefault(x => x.Id == request.ProfileId)
			?? document.GetProfile(User.AggregatedProfile);
		if (profile == null || !CanExecute(document, profile))
			throw new LackPermissionException();

		User.SetOperationProfile(profile);
		return await ExecuteAsync(request, document, details, ct);
	}

	protected virtual Task<object> ExecuteAsync(TQuery query, TDocument document, DocumentDetails details, CancellationToken ct)
		=> ExecuteAsync(query, document, ct);

	protected virtual Task<object> ExecuteAsync(TQuery query, TDocument document, CancellationToken ct)
		=> Task.FromResult(Execute(query, document));

	protected virtual object Execute(TQuery query, TDocument document)
		=> throw new NotSupportedException($"{GetType().Name} overrides none of Execute / ExecuteAsync.");

	/// <summary>Whether the profile may run the query on the document; by default it may.</summary>
	protected virtual bool CanExecute(TDocument document, Profile profile) => true;

	/// <summary>
	/// The query the current operation profile may send for the document: one draft, or none when
	/// it may not run the query.
	/// </summary>
	public virtual IReadOnlyCollection<TQuery> GetDrafts(TDocument document)
	{
		var profile = User.Profile ?? document.GetProfile(User.AggregatedProfile);
		if (profile == null || !CanExecute(document, profile))
			return Array.Empty<TQuery>();

		var draft = DocumentRequestDrafts.Create<TQuery>(document, profile);
		FillDraft(draft, document, profile);
		return new[] { draft };
	}

	/// <summary>Hook for nested drafts and defaults of the draft.</summary>
	protected virtual void FillDraft(TQuery draft, TDocument document, Profile profile)
	{
	}

	IEnumerable<IDocumentRequestDTO> IDocumentRequestHandler.GetDrafts(Document document)
		=> document is TDocument typed ? GetDrafts(typed).Cast<IDocumentRequestDTO>() : Enumerable.Empty<IDocumentRequestDTO>();
}
