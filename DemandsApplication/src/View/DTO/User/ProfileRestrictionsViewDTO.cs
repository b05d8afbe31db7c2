/*
 * What a profile may do: create documents or internal documents, and edit assistants, the
 * coordinator, role editors, representatives, roles in all org units and substitutions. It also
 * carries one org unit, RoleEditOrgUnit.
 */
using Demands.Application.View.DTO.Employees;

namespace Demands.Application.View.DTO.User;

public class ProfileRestrictionsViewDTO : ViewDTO
{
	public bool CanCreateDocument { get; set; }

	public bool CanCreateInternalDocument { get; set; }

	public bool CanEditAssistants { get; set; }

	public bool CanEditCoordinator { get; set; }

	public bool CanEditOrgUnitRoleEditors { get; set; }

	public bool CanEditRepresentatives { get; set; }

	public bool CanEditRolesInAllOrgUnits { get; set; }

	public bool CanEditSubstitutions { get; set; }

	public OrgUnitViewDTO RoleEditOrgUnit { get; set; }
}
