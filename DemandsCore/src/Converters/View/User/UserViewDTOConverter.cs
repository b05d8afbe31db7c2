/*
 * Maps a user to its view DTO in one direction only. Computed members come from services that are
 * resolved through Service<T>.GetInstance() each time a property is read. Admin role membership
 * sets ShowDeclension, and fake mode plus the authentication scheme decide the logout button.
 * License expiry decides the badge, and the settings query is built from the drafts of the main
 * profile. Several DTO members are ignored here.
 */
using System.Linq;
using AutoMapper;
using Demands.Application;
using Demands.Application.Requests;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.DocumentLists;
using Demands.Application.View.DTO.Queries;
using Demands.Application.View.DTO.User;
using Demands.Application.View.QueryHandlers;
using Demands.Application.View.QueryHandlers.OrgGroups;
using Demands.Core.Model;
using Demands.Core.Model.Profiles;
using Demands.Services.Authentication;
using Demands.Services.Licensing;
using Demands.Services.Profiles;
using Solo.Butler.Options;

namespace Demands.Core.Converters.View.User
{
    public class UserViewDTOConverter : AutomapperViewDTOConverter<Demands.Core.Model.User, UserViewDTO>
    {
        private ProductModeBadgeConfiguration ProductModeBadgeConfig => Service<ProductModeBadgeConfiguration>.GetInstance();
        private GetSettingsQueryViewHandler GetSettingsHandler =>
            Service<GetSettingsQueryViewHandler>.GetInstance();

        private AuthenticationTypeProvider AuthenticationTypeProvider => Service<AuthenticationTypeProvider>.GetInstance();
        private ButlerOptions ButlerOptions => Service<ButlerOptions>.GetInstance();

        private ILicenseStatus LicenseStatus => Service<ILicenseStatus>.GetInstance();


        private static GetOrgGroupRequestsQueryViewHandler GetOrgGroupRequestsHandler =>
            Service<GetOrgGroupRequestsQueryViewHandler>.GetInstance();

        protected override bool OnlyConvertToDTO => true;

        protected override void ConfigureToDTO(
            IMappingExpression<Demands.Core.Model.User, UserViewDTO> config)
        {
            base.ConfigureToDTO(config);

            config
                .ForMember(x => x.Employee, x => x.MapFrom((u, _) => u.RealEmployee.ToViewDTO()))
                .ForMember(x => x.ShowDeclension, x => x.MapFrom(_ => UserService.Roles.Contains("Admin")))
                .ForMember(x => x.ShowLogoutButton, x => x.MapFrom(GetShowLogoutButton))
                .ForMember(x => x.AggregatedProfiles, x => x.MapFrom((u, _) => u.AggregatedFor()))
                .ForMember(x => x.ShowOrganization, x => x.Ignore())
                .ForMember(x => x.ShowUserSettings, x => x.Ignore())
                .ForMember(x => x.ProductModeBadge, x => x.MapFrom(GetProductModeBadge))
                .ForMember(x => x.GetSettingsQuery, x => x.MapFrom(GetSettingsQuery))
                .ForMember(x => x.GetHistoryQuery, x => x.Ignore())
                .ForMember(x => x.MarkHistoryAsReadCommand, x => x.Ignore())
                .ForMember(x => x.GetOrgGroupRequestsQuery, x => x.Ignore())
                .ForMember(x => x.AppLinks, x => x.Ignore());
        }

        private bool GetShowLogoutButton(Core.Model.User user, UserViewDTO dto)
        {
            // A null scheme becomes an empty string so the Equals call cannot throw. For example,
            // with UseFakes false, "Negotiate" hides the button, while null or any other scheme
            // shows it.
            var authSchemeKey = AuthenticationTypeProvider.GetOrDefault() ?? string.Empty;
            return !ButlerOptions.UseFakes && !authSchemeKey.Equals("Negotiate");
        }

        private BadgeViewDTO GetProductModeBadge(Demands.Core.Model.User user, UserViewDTO dto)
        {
            // An expired license replaces the configured badge with a fixed badge in the danger
            // color.
            if (LicenseStatus.IsExpired())
            {
                return new BadgeViewDTO("Лицензия истекла", Application.View.DTO.DocumentLists.PaletteColorVariant.Danger);
            }

            return ProductModeBadgeConfig.Badge;
        }

        private GetSettingsQueryViewDTO GetSettingsQuery(Demands.Core.Model.User user, UserViewDTO dto)
        {
            // Uses the drafts for the user's main profile, not the whole aggregated profile, and
            // reduces them with SingleWhenOnly.
            return GetSettingsHandler.GetDrafts(user.AggregatedProfile.MainProfile).SingleWhenOnly();
        }
    }
}
