namespace Demands.Application.View.DTO.Push;

/// <summary>
/// A notification sent to one employee (the receiver) through the push channels: the web hub,
/// e-mail and the notification center. Type tells the client what kind of message it is.
/// </summary>
public abstract class PushMessageViewDTO : ViewDTO
{
	public string Type { get; set; }

	/// <summary>The receiving employee's id.</summary>
	public Guid ReceiverId { get; set; }

	public string ReceiverLogin { get; set; }

	public string NotificationTitle { get; set; }

	public string NotificationText { get; set; }

	public bool NotificationIsUrgent { get; set; }

	/// <summary>Whether the enabled outside channels (e-mail, notification center) also carry the message.</summary>
	public bool NotifyViaExternalServices { get; set; }

	/// <summary>The link the message opens; null for none.</summary>
	public string Url { get; set; }
}
