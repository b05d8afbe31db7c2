using Demands.Application.View.DTO;
using Demands.Application.View.DTO.User;
using Demands.Core.Model.Profiles;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Core.Converters.View.User
{
    /// <summary>
    /// Профиль Core в ViewDTO
    /// </summary>
    public class ProfileDetailsViewDTOConverter : AutomapperViewDTOConverter<Profile, ProfileDetailsViewDTO>
    {
        /// <summary>
        /// Только в DTO
        /// </summary>
        protected override bool OnlyConvertToDTO => true;

        /// <summary>
        /// Конфигурация маппинга Model на ViewDTO
        /// </summary>
        /// <param name="config">Конфигурация</param>
        protected override void ConfigureToDTO(AutoMapper.IMappingExpression<Profile, ProfileDetailsViewDTO> config)
        {
            // Base configuration is applied first; these two member rules then override whatever
            // it set for Profile and Restrictions.
            base.ConfigureToDTO(config);

            // Profile and Restrictions come from the Profile's own ToViewDTO and
            // ToRestrictionsViewDTO conversions rather than member-by-member mapping, so changes
            // to those views belong in those methods.
            config.ForMember(x => x.Profile, x => x.MapFrom((p, a) => p.ToViewDTO()))
                .ForMember(x => x.Restrictions, x => x.MapFrom((p, a) => p.ToRestrictionsViewDTO()));
        }
    }
}
