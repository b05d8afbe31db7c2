/*
 * Adds a tag for the current user to a document, after normalizing the text and checking access,
 * and returns an existing tag instead when the user already holds one with the same text. New tags
 * are saved through the document service and then passed to the document cache; CreateDraft
 * prefills a command with the document and profile ids.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Application.Requests;
using Demands.Application.View.DTO.Command.Tags;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Services.Extensions;

namespace Demands.Application.View.CommandHandlers.Tags;

public class AddTagCommandViewHandler : CommandHandler<AddTagCommandViewDTO>
{
	private readonly IDocumentService _documentService;
	private readonly DocumentCache _documentCache;
	private readonly IUserService _userService;

	public AddTagCommandViewHandler(
		IDocumentService documentService,
		DocumentCache documentCache,
		IUserService userService
	)
	{
		_documentService = documentService;
		_documentCache = documentCache;
		_userService = userService;
	}

	public override async Task<object> ExecuteAsync(AddTagCommandViewDTO args, CancellationToken ct)
	{
		var normalizedTagText = Normalize(args.TagText);

		var document = await _documentService.Get(args.DocumentId);
		document.GetProfileAndEnsureAccess(_userService.User.AggregatedProfile);
		// Duplicates are matched per holder, so different employees may each keep a tag with
		// identical text.
		var existingTag = document.Tags.Where(x => x.HolderId == _userService.User.RealEmployeeId)
									   .FirstOrDefault(x => x.Text == normalizedTagText);
		if (existingTag != null)
			return existingTag;

		var tag = document.AddTag(normalizedTagText, _userService.User.RealEmployee);
		await _documentService.UpdateTags(document);
		// The cache is told only after saving succeeds; if UpdateTags throws, it is not notified.
		_documentCache.OnTagAdd(tag);

		return tag;
	}

	public AddTagCommandViewDTO CreateDraft(Document document, Profile profile)
	{
		return new AddTagCommandViewDTO
		{
			DocumentId = document.Id,
			ProfileId = profile.Id
		};
	}

	/// <summary>
	/// Преобразуем в инвариантный формат
	/// </summary>
	public string Normalize(string tagText)
	{
		// For example, "  Urgent " becomes "urgent", so tags that differ only in letter case or
		// surrounding spaces compare equal.
		return tagText
			   .Trim()
			   .ToLowerInvariant();
	}
}
