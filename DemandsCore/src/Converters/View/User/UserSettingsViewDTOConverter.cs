/*
 * Adds to the base setup for mapping settings DTOs back into user settings. Employee, Id and
 * document-type settings are ignored. Disabled notification types are turned from DTO ids into
 * document type objects, which are looked up through the provider service.
 */
using System.Linq;
using AutoMapper;
using Demands.Application.View.DTO.User;
using Demands.Core.Model;
using Demands.Core.Model.Organization;
using Demands.Services.Types;

namespace Demands.Core.Converters.View.User
{
	public class UserSettingsViewDTOConverter : AutomapperViewDTOConverter<UserSettings, UserSettingsViewDTO>
    {
        private static IDocumentTypeProvider DocumentTypes => Service<IDocumentTypeProvider>.GetInstance();

        protected override void ConfigureFromDTO(IMappingExpression<UserSettingsViewDTO, UserSettings> config)
        {
            base.ConfigureFromDTO(config);

            config
                .ForMember(x => x.Employee, x => x.Ignore())
                .ForMember(x => x.Id, x => x.Ignore())
                .ForMember(x => x.NotificationDisabledDocumentTypes,
                    x => x.MapFrom((s, _) =>
                        s.NotificationDisabledDocumentTypes.Select(t => DocumentTypes.GetType(t.Id))))
                .ForMember(x => x.DocumentTypeSettings, x => x.Ignore());
        }
    }
}
