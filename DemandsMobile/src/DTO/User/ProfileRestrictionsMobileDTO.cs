/*
 * Holds a role-edit org unit and flags for editing assistants, coordinator, representatives,
 * substitutions, role editors and all-unit roles, plus two document-creation flags, each false
 * unless set.
 */
using Demands.Mobile.DTO.Employee;

namespace Demands.Mobile.DTO.User
{
    public class ProfileRestrictionsMobileDTO : MobileDTO
    {
        public OrgUnitMobileDTO RoleEditOrgUnit { get; set; }

        public bool CanEditAssistants { get; set; }

        public bool CanEditCoordinator { get; set; }

        public bool CanEditRepresentatives { get; set; }

        public bool CanEditSubstitutions { get; set; }

        public bool CanEditOrgUnitRoleEditors { get; set; }

        public bool CanEditRolesInAllOrgUnits { get; set; }

        public bool CanCreateDocument { get; set; }

        public bool CanCreateInternalDocument { get; set; }
    }
}
