/*
 * Builds the roles-settings view of one assistance relation. It copies the id and the
 * classification flag and converts the two linked objects.
 */
using Demands.Core.Model.Organization;

namespace Demands.Application.View.DTO.RolesConfiguration.Assistants;

/// <summary>The assistant relations as the roles settings show them.</summary>
public static class AssistantDTOConverter
{
	/// <summary>
	/// Appointment and Assistant use ?., so a missing one becomes null instead of throwing. A null
	/// relation still throws when Id is read.
	/// </summary>
	public static AssistantViewDTO ToViewDTO(AssistanceRelation relation) => new()
	{
		Id = relation.Id,
		Appointment = relation.Appointment?.ToViewDTO(),
		Assistant = relation.Assistant?.ToViewDTO(),
		CanAccessSecurityClassificationDocuments = relation.CanAccessSecurityClassificationDocuments
	};
}
