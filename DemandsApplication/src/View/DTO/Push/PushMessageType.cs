namespace Demands.Application.View.DTO.Push;

/// <summary>
/// The kinds of push messages, by the names they carry in <see cref="PushMessageViewDTO.Type"/>
/// (the notification jobs' types).
/// </summary>
public enum PushMessageType
{
    DocumentChanged,
    ExpiredDocuments,
    MarkDiscussionMessagesAsRead,
    MulticastAnnouncement,
    NewDiscussionMessage,
    RolesChanged,
    TabCounterChanged
}
