/*
 * Removes a tag from a document for the current user. It loads the document and runs its access
 * check, then deletes the tag if the user's real employee holds it. After that it saves the
 * change, updates the document cache and queues a tokens-changed job for the document.
 */
using System.Threading;
using System.Threading.Tasks;

using Demands.Application.Requests;
using Demands.Application.View.DTO.Command.Tags;
using Demands.Core.Data.API;
using Demands.Core.Data.DTO;
using Demands.Core.Data.DTO.Changes;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;
using Demands.Services.Jobs;

namespace Demands.Application.View.CommandHandlers.Tags;

public class RemoveTagCommandViewHandler : CommandHandler<RemoveTagCommandViewDTO> {

    private readonly IUserService _userService;

    private readonly DocumentCache _documentCache;

    private readonly IDocumentService _documentService;

    public RemoveTagCommandViewHandler(
        IUserService userService,
        DocumentCache documentCache,
        IDocumentService documentService
    ) {
        _userService = userService;
        _documentCache = documentCache;
        _documentService = documentService;
    }

    public override async Task<object> ExecuteAsync(RemoveTagCommandViewDTO args, CancellationToken ct) {
        var document = await _documentService.Get(args.DocumentId);
        document.GetProfileAndEnsureAccess(_userService.User.AggregatedProfile);

        // The access check on the document runs before the tag id is examined.
        if (args.TagId == null) {
            throw new ValidationException();
        }

        var tag = await TagStorage.Get(args.TagId.Value);

        // Missing tags and tags held by someone else are ignored without an error, so nothing is
        // deleted or queued.
        if (tag == null || tag.HolderId != _userService.User.RealEmployeeId) {
            return null;
        }

        TagStorage.Delete(tag);
        await ChangeStorage.SaveChanges(SaveIsolationLevel.ReadUncommitted);
        await _documentCache.OnRemoveTag(tag);
        PendingJobs.AddDocumentTokensChangedJob(document);

        return null;
    }

    /// <summary>
    /// The draft carries only the document and profile ids. TagId stays null and must be filled
    /// before execution, or ExecuteAsync throws ValidationException.
    /// </summary>
    public RemoveTagCommandViewDTO CreateDraft(Document document, Profile profile) {
        return new RemoveTagCommandViewDTO {
            DocumentId = document.Id,
            ProfileId = profile.Id
        };
    }
}
