/*
 * Sends push messages to users through a notification-center client that the constructor builds
 * once from NotificationConfiguration. The build step registers one rule per message type, saying
 * who receives it, how title, text, link, grouping and badges are formed, and when it is a
 * notification, an important notice or a removal. SendAsync and the close methods just hand typed
 * messages to the client, which picks the rule by type. Subscribe and Unsubscribe register a
 * user's agent instance by domain login, or by email when there is none.
 */
using Demands.Application;
using Demands.Application.View.DTO.Push;
using Demands.Core.Configurations;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Organization;
using Demands.Services;
using Demands.Services.Types;
using Cyriren.Integration;
using Cyriren.Integration.Notifications;

namespace Demands.Infrastructure.NotificationAgent;

public class IntegrationCenterNotificationService : IIntegrationCenterNotificationService, IExternalNotificationService
{
    private readonly IDocumentTypeProvider _documentTypes;
    private readonly NotificationConfiguration _config;
    private readonly INotificationCenter _client;
    private readonly string _testLogin;

    public string Name => "IntegrationCenter";

    /// <summary>
    /// The client chooses the matching rule from the message's runtime type, so only types
    /// registered in BuildNotificationCenterClient are formatted.
    /// </summary>
    public Task SendAsync(PushMessageViewDTO message)
    {
        return _client.Send(message);
    }

    /// <summary>
    /// These types carry no content of their own; they exist so the close rules near the end of the
    /// builder can match them.
    /// </summary>
    public class CloseAllNotificationsMessageViewDTO : PushMessageViewDTO{}

    public class CloseDocumentNotificationsMessageViewDTO : PushMessageViewDTO
    {
        public Guid DocumentId { get; set; }
    }

    /// <summary>
    /// Routed to the rule that removes every notification of the receiver.
    /// </summary>
    public Task CloseAllAsync(Employee employee)
    {
        return _client.Send(new CloseAllNotificationsMessageViewDTO{ReceiverLogin = employee.DomainLogin});
    }

    public Task CloseByDocumentAsync(Employee employee, Guid documentId)
    {
        return _client.Send(new CloseDocumentNotificationsMessageViewDTO{ReceiverLogin = employee.DomainLogin, DocumentId = documentId});
    }

    /// <summary>
    /// With SendAllToYourself on, every message goes to _testLogin instead of its own receiver.
    /// </summary>
    private Func<PushMessageViewDTO, string?> GetReceiverLoginProvider(NotificationConfiguration config)
    {
        return config.SendAllToYourself ? x => _testLogin : x => x.ReceiverLogin;
    }

    /// <summary>
    /// In redirect mode the real receiver is kept in the title, e.g. receiver "user1" and title
    /// "Approved" give "[user1]Approved".
    /// </summary>
    private Func<TMessage, string?> GetNotificationTitleProvider<TMessage>(NotificationConfiguration config) where TMessage : PushMessageViewDTO
    {
        return config.SendAllToYourself ? x => $"[{x.ReceiverLogin}]{x.NotificationTitle}" : x => x.NotificationTitle;
    }

    private INotificationCenter BuildNotificationCenterClient(NotificationConfiguration config)
    {
        return NotificationCenter.Build("solo", config.IntegrationCenterApiHost,
            config.ApiKey,
            options =>
            {
                // When disabled, the callback returns before any rule is registered.
                if (config.Disabled)
                    return;

                // The exact type check means instances of types derived from
                // DocumentChangedMessageViewDTO do not pass this rule's condition; notifications
                // are grouped per document, and documentId is stored as a hidden field for later
                // removal.
                options
                    .OnMessage<DocumentChangedMessageViewDTO>()
                        .SetReceiver(GetReceiverLoginProvider(config))
                        .SendNotificationIf(x => x.GetType() == typeof(DocumentChangedMessageViewDTO)) 
                        .Title(GetNotificationTitleProvider<DocumentChangedMessageViewDTO>(config)) 
                        .Text(x => x.NotificationText)
                        .ActionUrl(x => x.Url)
                        .GroupId(x => x.DocumentId.ToString())
                        .Badges(GetDocumentChangedMessageBadges)
                        .HiddenFields((x, fields) => fields["documentId"] = x.DocumentId.ToString());

                // Публикации важные и обычные
                options
                    .OnMessage<MulticastAnnouncementMessageViewDTO>()
                        .SetReceiver(GetReceiverLoginProvider(config))
                        .SendImportantNoticeIf(x => x.IsImportant)
                        .Title(GetNotificationTitleProvider<MulticastAnnouncementMessageViewDTO>(config))
                        .HtmlContent(x => x.DocumentText)
                        .ActionUrl(x => x.Url)
                        .HiddenFields((x, fields) => fields["documentId"] = x.DocumentId.ToString());

                // Second rule on the same type takes the non-important case, as a plain
                // notification with text and the document-changed badges.
                options
                    .OnMessage<MulticastAnnouncementMessageViewDTO>()
                    .SetReceiver(GetReceiverLoginProvider(config))
                        .SendNotificationIf(x => !x.IsImportant)
                        .Title(GetNotificationTitleProvider<MulticastAnnouncementMessageViewDTO>(config))
                        .Text(x => x.NotificationText)
                        .ActionUrl(x => x.Url)
                        .Badges(GetDocumentChangedMessageBadges)
                        .HiddenFields((x, fields) => fields["documentId"] = x.DocumentId.ToString());

                options
                    .OnMessage<NewMessageInDiscussionMessageViewDTO>()
                    .SetReceiver(GetReceiverLoginProvider(config))
                    .SendNotification()
                        .Title(GetNotificationTitleProvider<NewMessageInDiscussionMessageViewDTO>(config))
                        .Text(x => x.NotificationText)
                        .ActionUrl(x => x.Url)
                        .GroupId(x => x.DocumentId.ToString())
                        .HiddenFields((x, fields) => fields["documentId"] = x.DocumentId.ToString());

                // Stays current until 23:00 of the creation day, e.g. created at 14:30 on a date,
                // actual until 23:00 that same date.
                options
                    .OnMessage<ExpiredDocumentsMessageViewDTO>()
                    .SetReceiver(GetReceiverLoginProvider(config))
                    .SendNotification()
                    .Title(GetNotificationTitleProvider<ExpiredDocumentsMessageViewDTO>(config))
                    .Text(x => x.NotificationText)
                    .ActionUrl(x => x.Url)
                    .ActualTo(x => x.CreateTime.Date.AddHours(23));

                options
                    .OnMessage<CloseAllNotificationsMessageViewDTO>()
                    .SetReceiver(GetReceiverLoginProvider(config))
                        .RemoveAllNotifications();

                // Removes only the receiver's notifications whose hidden documentId equals this
                // one, the field that the earlier rules fill in.
                options
                    .OnMessage<CloseDocumentNotificationsMessageViewDTO>()
                    .SetReceiver(GetReceiverLoginProvider(config))
                        .RemoveAllNotifications()
                        .WithHiddenField("documentId", x => x.DocumentId.ToString());
            });
    }

    /// <summary>
    /// Sent straight to the employee's domain login through SendNotification, not through the type
    /// rules, so redirect mode does not change the receiver.
    /// </summary>
    public async Task SendTestMessageAsync(Employee employee)
    {
        await _client.SendNotification(options =>
            options
                .Recivers(employee.DomainLogin)
                .Title("Тестовое сообщение")
                .Text("Тестовое сообщение для проверки центра уведомлений")
        );
    }

    /// <summary>
    /// Employees with neither login nor email are skipped without contacting the client.
    /// </summary>
    public async Task Subscribe(Employee employee, string agentInstanceId, CancellationToken ct)
    {
        string login = GetLogin(employee);
        if(login.IsNullOrEmpty()) // empty Email or DomainLogin
            return;

        await _client.Subscribe(login, agentInstanceId, ct);
    }

    public async Task Unsubscribe(Employee employee, CancellationToken ct)
    {
        string login = GetLogin(employee);
        if(login.IsNullOrEmpty()) // empty Email or DomainLogin
            return;

        await _client.Unsubscribe(login, ct);
    }

    /// <summary>
    /// Prefers the domain login and falls back to email, which may itself be null or empty.
    /// </summary>
    private string GetLogin(Employee employee)
    {
        return !employee.DomainLogin.IsNullOrEmpty()
            ? employee.DomainLogin
            : employee.Email;
    }

    /// <summary>
    /// The first badge always shows the document type's short name, with attention taken from that
    /// type's setting; urgent messages add a second badge with attention set.
    /// </summary>
    private IEnumerable<NotificationBadge> GetDocumentChangedMessageBadges(DocumentChangedMessageViewDTO dto)
    {
        DocumentType type = _documentTypes.GetType(dto.DocumentTypeId);
        yield return new NotificationBadge { Text = type.ShortName, Attention = type.IncreaseAttentionToNotifications };
        if (dto.NotificationIsUrgent)
            yield return new NotificationBadge { Text = "Срочно" , Attention =  true };
    }

    public IntegrationCenterNotificationService(NotificationConfiguration config, IEmployeeService employeeService, IDocumentTypeProvider documentTypes)
    {
        _documentTypes = documentTypes;
        _config = config;
        // The client and all its rules are built here, so config values are read once for this
        // instance's lifetime.
        _client = BuildNotificationCenterClient(config);
        _testLogin = "";
    }
}
