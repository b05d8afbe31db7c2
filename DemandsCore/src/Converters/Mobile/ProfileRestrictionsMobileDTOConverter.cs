/*
 * Builds a one-way, read-only summary of what a profile may edit or create, mapping a Profile to
 * ProfileRestrictionsMobileDTO through a hand-written AutoMapper conversion. The permission set
 * comes from the profile's context, and each flag is a membership test against that set. The
 * internal-document flag also requires the appointment's operation org unit to have a boss.
 */
using System.Linq;
using AutoMapper;
using Demands.Application.Mobile;
using Demands.Core.Model.Profiles;
using Demands.Mobile.DTO.User;
using Demands.Services.Profiles;
using Profile = Demands.Core.Model.Profiles.Profile;

namespace Demands.Core.Converters.Mobile
{
    public class ProfileRestrictionsMobileDTOConverter : AutomapperMobileDTOConverter<Profile, ProfileRestrictionsMobileDTO>
    {
        /// <summary>
        /// Returning true marks this converter as DTO-only for the base class.
        /// </summary>
        protected override bool OnlyConvertToDTO => true;

        protected override void ConfigureToDTO(IMappingExpression<Profile, ProfileRestrictionsMobileDTO> config)
        {
            base.ConfigureToDTO(config);

            // ConvertUsing replaces member-by-member mapping, so every DTO field comes from
            // ConvertToDTO and the destination argument is ignored.
            config.ConvertUsing(ConvertToDTO);
        }

        public static ProfileRestrictionsMobileDTO ConvertToDTO(Profile self, ProfileRestrictionsMobileDTO _)
        {
            var context = ProfileContexts.For(self);
            // Materialized once so the Contains checks below test one list instead of enumerating
            // context.Permissions each time.
            var permissions = context.Permissions.ToList();

            return new ProfileRestrictionsMobileDTO
            {
                RoleEditOrgUnit                = self.Appointment.OrgUnit.ToMobileDTO(),
                CanEditAssistants              = permissions.Contains(ProfilePermission.EditAssistants),
                CanEditCoordinator             = permissions.Contains(ProfilePermission.EditCoordinators),
                CanEditRepresentatives         = permissions.Contains(ProfilePermission.EditRepresentatives),
                CanEditSubstitutions           = permissions.Contains(ProfilePermission.EditSubstitutions),
                CanEditOrgUnitRoleEditors      = permissions.Contains(ProfilePermission.EditOrgUnitRoleEditors),
                CanEditRolesInAllOrgUnits      = permissions.Contains(ProfilePermission.ChangeConfigurations),
                CanCreateDocument              = permissions.Contains(ProfilePermission.CreateDocumentFlow),
                CanCreateInternalDocument      = CanCreateInternalDocument(self, context)
            };
        }

        /// <summary>
        /// True only when the profile holds CreateDocumentFlow and its appointment's
        /// OperationOrgUnit reports HasBoss, so it can be false while CanCreateDocument is true.
        /// </summary>
        private static bool CanCreateInternalDocument(Profile profile, IProfileContext context)
        {
            return context.Permissions.Contains(ProfilePermission.CreateDocumentFlow) && profile.Appointment.OperationOrgUnit.HasBoss;
        }
    }
}
