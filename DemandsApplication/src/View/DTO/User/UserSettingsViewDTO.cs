/*
 * Notification settings: an optional NotificationBehavior and the document types whose
 * notifications are turned off.
 */
using Demands.Application.View.DTO.DocumentLists;
using Demands.Core.Model;

namespace Demands.Application.View.DTO.User;

public class UserSettingsViewDTO : ViewDTO
{
	public NotificationBehavior? NotificationBehavior { get; set; }

	public List<DocumentTypeViewDTO> NotificationDisabledDocumentTypes { get; set; }
}
