/*
 * Applies notification settings entity changes using only the generic add, update and remove
 * logic.
 */
using Demands.Core.Data.DTO;
using Demands.Storage.Model.Discussion;

namespace Demands.Storage.DataServices.Handlers;

public class DocumentNotificationSettingsChangeHandler : EntityChangeHandler<DocumentNotificationSettingsRecord,
	DocumentNotificationSettingsDataDTO>
{
}
