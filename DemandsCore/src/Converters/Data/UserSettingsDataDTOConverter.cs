/*
 * Maps user settings to and from their DTO, which holds the employee and the notification-disabled
 * document types as ids. Going out, the employee is flattened to its Id and each document type is
 * projected to its Id. Coming back, the employee is rebuilt from its id through ToEmployee.
 */
using System.Linq;
using AutoMapper;
using Demands.Core.Data.DTO;
using Demands.Core.Model;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Organization;

using Demands.Services.Types;

namespace Demands.Core.Converters.Data
{
	public class UserSettingsDataDTOConverter : AutomapperDataDTOConverter<UserSettings, UserSettingsDataDTO>
	{
        private static IDocumentTypeProvider DocumentTypes => Service<IDocumentTypeProvider>.GetInstance();

        protected override void ConfigureFromDTO(IMappingExpression<UserSettingsDataDTO, UserSettings> config)
        {
            base.ConfigureFromDTO(config);

            config.ForMember(x => x.Employee, x => x.MapFrom((s, _) => s.EmployeeId.ToEmployee()));
			// The id collection is passed on unchanged, so AutoMapper's configured conversion for
			// that element type decides how each id becomes a document type.
			config.ForMember(x => x.NotificationDisabledDocumentTypes, x => x.MapFrom((s, _) => s.NotificationDisabledDocumentTypesIds));
		}

        protected override void ConfigureToDTO(IMappingExpression<UserSettings, UserSettingsDataDTO> config)
		{
            base.ConfigureToDTO(config);

			config.ForMember(x => x.EmployeeId, x => x.MapFrom((s, _) => s.Employee.Id));
			// Order is preserved; for example, types with Ids 3 and 7 produce the ids 3 and 7.
			config.ForMember(x => x.NotificationDisabledDocumentTypesIds, x => x.MapFrom((s, _) => s.NotificationDisabledDocumentTypes.Select(t => t.Id)));
		}
	}
}
