/*
 * Command carrying a nullable NotificationBehavior and a list of document types; neither has a
 * default, so both stay null unless set.
 */
using Demands.Application.View.DTO.Command;
using Demands.Application.View.DTO.DocumentLists;
using Demands.Core.Model;

namespace Demands.Application.View.DTO.Command.Users;

public class UpdateUserSettingsCommandViewDTO : CommandViewDTO
{
	public NotificationBehavior? NotificationBehavior { get; set; }

	public List<DocumentTypeViewDTO> NotificationDisabledDocumentTypes { get; set; }
}
