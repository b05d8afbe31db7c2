/*
 * Builds the restrictions DTO that tells a client which profile-editing and document-creation
 * actions a profile may take. ConfigureToDTO keeps the base setup, then replaces the mapping with
 * ConvertToDTO, which looks up the profile's context once and turns its permissions into boolean
 * flags.
 */
using System.Linq;
using AutoMapper;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.User;
using Demands.Core.Model.Profiles;
using Demands.Services.Profiles;

namespace Demands.Core.Converters.View.User; 

public class ProfileRestrictionsViewDTOConverter : AutomapperViewDTOConverter<Model.Profiles.Profile,
    ProfileRestrictionsViewDTO> {

    protected override bool OnlyConvertToDTO => true;
    
    protected override void ConfigureToDTO(IMappingExpression<Model.Profiles.Profile, ProfileRestrictionsViewDTO> config) {
        base.ConfigureToDTO(config);
        config.ConvertUsing(ConvertToDTO);
    }
    
    public static ProfileRestrictionsViewDTO ConvertToDTO(Model.Profiles.Profile self, ProfileRestrictionsViewDTO a) {
        var context = ProfileContexts.For(self);
        // Copied into a list once, so the Contains checks below read one snapshot.
        var permissions = context.Permissions.ToList();
        
        return new ProfileRestrictionsViewDTO {
            RoleEditOrgUnit = self.Appointment.OrgUnit.ToViewDTO(),
            CanEditAssistants = permissions.Contains(ProfilePermission.CreateAssistant),
            CanEditCoordinator = permissions.Contains(ProfilePermission.CreateCoordinator),
            CanEditRepresentatives = permissions.Contains(ProfilePermission.CreateRepresentative),
            CanEditSubstitutions = permissions.Contains(ProfilePermission.CreateSubstitution),
            CanEditOrgUnitRoleEditors = permissions.Contains(ProfilePermission.CreateRoleEditor),
            CanEditRolesInAllOrgUnits = permissions.Contains(ProfilePermission.CreateRoleInAllOrgUnits),
            CanCreateDocument = permissions.Contains(ProfilePermission.CreateDocument),
            CanCreateInternalDocument = CanCreateInternalDocument(self, context)
        };
    }

    /// <summary>
    /// Requires both the CreateDocument permission and a boss on the appointment's
    /// OperationOrgUnit, a different property from the OrgUnit behind RoleEditOrgUnit; it reads
    /// context.Permissions again rather than the list.
    /// </summary>
    private static bool CanCreateInternalDocument(Model.Profiles.Profile profile, IProfileContext context) {
        return context.Permissions.Contains(ProfilePermission.CreateDocument) &&
               profile.Appointment.OperationOrgUnit.HasBoss;
    }
}
