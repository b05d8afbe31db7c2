/*
 * Builds the data for a document's discussion page. The CanExecute override allows only documents
 * past the Draft and New states. ExecuteAsync then gathers the caller's profile, the discussion
 * and its messages, the document type, and the user's notification settings for both the document
 * and its type. It returns all of this as one anonymous object, along with the forms for sending a
 * message and changing notification settings.
 */
using Demands.Application.View.CommandHandlers;
using Demands.Application.View.CommandHandlers.Discussion;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command;
using Demands.Application.View.DTO.Queries.Discussion;
using Demands.Application.View.QueryHandlers.Discussion;
using Demands.Services;

namespace Demands.Application.View.QueryHandlers.Documents;

/// <summary>
/// The base handler receives documentService and userService, and the fields below keep the same
/// instances for ExecuteAsync.
/// </summary>
public class DocumentDiscussionQueryViewHandler(
    IDocumentService documentService,
    IUserService userService,
    SetDocumentDiscussionNotificationsCommandHandler setDiscussionNotificationSettingsHandler,
    SetDocumentTypeDiscussionNotificationsCommandViewHandler setDocumentTypeNotificationSettingsHandler,
    DiscussionService discussionService,
    SendDiscussionMessageCommandViewHandler sendDiscussionMessageHandler,
    SearchDiscussionQueryViewHandler searchDiscussionQueryViewHandler,
    GetRangeDiscussionQueryViewHandler getRangeDiscussionQueryViewHandler,
    MarkAsReadDiscussionCommandViewHandler markAsReadDiscussionCommandViewHandler,
    CountOfUnreadDiscussionQueryViewHandler countOfUnreadDiscussionQueryViewHandler)
    : DocumentQueryViewHandler<DocumentDiscussionQueryViewDTO>(documentService, userService)
{
    private readonly IUserService _userService = userService;
    private readonly DiscussionService _discussionService = discussionService;
    private readonly IDocumentService _documentService = documentService;

    /// <summary>
    /// The send-message and document notification handlers are used only for their LoadFormAsync
    /// forms. The other handlers are stored without being read in this class.
    /// </summary>
    private readonly SendDiscussionMessageCommandViewHandler _sendDiscussionMessageHandler = sendDiscussionMessageHandler;
    private readonly SetDocumentDiscussionNotificationsCommandHandler _setDiscussionNotificationSettingsHandler = setDiscussionNotificationSettingsHandler;
    private readonly SetDocumentTypeDiscussionNotificationsCommandViewHandler _setDocumentTypeNotificationSettingsHandler = setDocumentTypeNotificationSettingsHandler;
    private readonly SearchDiscussionQueryViewHandler _searchDiscussionQueryViewHandler = searchDiscussionQueryViewHandler;
    private readonly GetRangeDiscussionQueryViewHandler _getRangeDiscussionQueryViewHandler = getRangeDiscussionQueryViewHandler;
    private readonly MarkAsReadDiscussionCommandViewHandler _markAsReadDiscussionCommandViewHandler = markAsReadDiscussionCommandViewHandler;
    private readonly CountOfUnreadDiscussionQueryViewHandler _countOfUnreadDiscussionQueryViewHandler = countOfUnreadDiscussionQueryViewHandler;

    /// <summary>
    /// The profile is not consulted, so access depends on the document state alone. Any state other
    /// than Draft or New passes.
    /// </summary>
    protected override bool CanExecute(Core.Model.Documents.Document document, Core.Model.Profiles.Profile profile)
    //In newly created document authors discussion is not available.
        => !document.State.In(Core.Model.DocumentState.Draft, Core.Model.DocumentState.New);

    protected override async Task<object> ExecuteAsync(DocumentDiscussionQueryViewDTO query,
        Core.Model.Documents.Document document, Core.Model.DocumentDetails details, CancellationToken ct)
    {
        // The profile is looked up for this user in the context of this particular document.
        var profile = await _userService.GetUserProfileAsync(query.UserId, document);
        // If the document has no discussion yet, a default instance stands in. This lets ToViewDTO
        // and GetMessages(discussion.Id) still run, with the Id set by that default constructor.
        var discussion = await _discussionService.GetByDocumentAsync(query.DocumentId) ?? new();

        // Settings are keyed by ChildDocumentId when it is set, otherwise by query.DocumentId. For
        // example, a document whose child is 42 reads the settings stored for 42.
        var ns = await _userService.GetDiscussionNotificationsAsync(query.UserId, document.ChildDocumentId ?? query.DocumentId);

        var dtype = await _documentService.Types.GetAsync(document.TypeId);
        // Type-level settings are read per user for document.TypeId, the same type loaded just
        // above.
        var tns = await _userService.GetDocumentTypeDiscussionNotificationsAsync(query.UserId, document.TypeId);

        // The awaits inside this initializer run one after another in the order written.
        // ProfilesSettings is keyed by the profile Id as a string, so two profiles with the same
        // Id would make ToDictionary throw. HasResults only reports whether details.Results is
        // non-null. The send form is loaded for document.Id, while the notification form uses
        // ChildDocumentId when it is set.
        return new
        {
            Document = document.ToViewDTO(),
            DocumentDetails = details.ToViewDTO(),
            Discussion = discussion.ToViewDTO(),
            Messages = (await _discussionService.GetMessages(discussion.Id)).Select(x => x.ToViewDTO()),
            HasResults = details.Results != null,
            DocumentType = new
            {
                Id = dtype.ID,
                Title = dtype.Title,
                Code = dtype.Code,
                CreateType = dtype.CreateType,
                HasResolution = dtype.HasResolution,
                AllowCoauthorDiscussion = dtype.AllowCoauthorDiscussion,
                AllowResponsiblesDiscussion = dtype.AllowResponsiblesDiscussion,
            },
            DocumentTypeNotifications = new
            {
                OnMessageAdded = tns.OnMessageAdded,
                ProfilesSettings = tns.ProfilesSettings.Profiles.ToDictionary(profile => profile.Id.ToString(), profile => profile.OnMessageAdded)
            },
            Notifications = new
            {
                OnMessageAdded = ns.OnMessageAdded,
                SummaryNotificationTime = ns.SummaryNotificationTime
            },
            Profile = profile.ToViewDTO(),
            Commands = new
            {
                SendMessageCommand = await _sendDiscussionMessageHandler.LoadFormAsync(document.Id),
                SetNotificationsCommand = await _setDiscussionNotificationSettingsHandler.LoadFormAsync(document.ChildDocumentId ?? document.Id),
            },
        };
    }
}
