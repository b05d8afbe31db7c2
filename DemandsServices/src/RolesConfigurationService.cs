using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Services.Profiles;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Demands.Services
{
    /// <summary>
    /// Сервис для работы с ролями и подразделениями пользователя
    /// </summary>
    public sealed class RolesConfigurationService : BaseService
    {
        readonly OrgRelationTypeProvider _orgRelationTypeProvider;

        /// <summary>
        /// Может ли профиль пользователя добавить титулу или удалить титул в указанном подразделении?
        /// </summary>
        /// <param name="profile">Профиль пользователя</param>
        /// <param name="orgUnit">Подразделение</param>
        public bool CanEditRolesInOrgUnit(Profile profile, OrgUnit orgUnit)
        {
            var context = ProfileContexts.For(profile);
            var assignPermissionIntersection = context.Permissions.Intersect(
            [
                ProfilePermission.SelectOrgUnitTitleAssignments,
                ProfilePermission.SelectOrgUnitAssignments,
                ProfilePermission.OrgUnitAssignmentEditing
            ]);

            var canAssignPermissions = assignPermissionIntersection.Any();
            // Despite the name, this is true for the user's own department even without the admin
            // permission.
            var canEditAllOrgUnits = profile.Appointment.OrgUnit == orgUnit || context.HasPermission(ProfilePermission.AdminAssignments);

            return canAssignPermissions && canEditAllOrgUnits;
        }

        /// <summary>
        /// Получить доступные и редактируемые текущему пользователю типы существующих отношений
        /// </summary>
        public List<Guid> GetEditableOrgRelationTypesIds(OrgUnit orgUnit, Profile profile)
        {
            return ProfileContexts.For(profile).EditableOrgRelationTypesIds
                .Intersect(_orgRelationTypeProvider.GetEditableIdsFor(orgUnit)).ToList();
        }

        public RolesConfigurationService(OrgRelationTypeProvider orgRelationTypeProvider)
        {
            _orgRelationTypeProvider = orgRelationTypeProvider;
        }
    }
}
