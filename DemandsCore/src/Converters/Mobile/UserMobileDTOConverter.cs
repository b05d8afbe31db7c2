/*
 * Builds the mobile view of the signed-in user in one direction, adding the real employee, the
 * aggregated profiles, role-based switches, a product-mode badge and an impersonation mode.
 * Several members ignore the mapped User and read UserService roles, options or licence state
 * instead. The output therefore depends on who is calling as well as on the source object.
 */
using System.Linq;
using AutoMapper;
using Demands.Application;
using Demands.Application.Mobile;
using Demands.Core.Model;
using Demands.Mobile.DTO;
using Demands.Mobile.DTO.User;
using Demands.Services.Extensions;
using Demands.Services.Licensing;
using Demands.Services.Profiles;
using Solo.Butler.Options;

namespace Demands.Core.Converters.Mobile
{
    public class UserMobileDTOConverter : AutomapperMobileDTOConverter<User, UserMobileDTO>
    {
        /// <summary>
        /// Each of these properties calls the service locator on every access; nothing is cached.
        /// </summary>
        private ProductModeBadgeConfiguration ProductModeBadgeConfig => Service<ProductModeBadgeConfiguration>.GetInstance();
        private ButlerOptions ButlerOptions => Service<ButlerOptions>.GetInstance();
        private ILicenseStatus LicenseStatus => Service<ILicenseStatus>.GetInstance();

        protected override bool OnlyConvertToDTO => true;

        protected override void ConfigureToDTO(IMappingExpression<User, UserMobileDTO> config)
        {
            base.ConfigureToDTO(config);
            
            // Employee comes from RealEmployee, not from any other employee field on the user.
            config.ForMember(x => x.Employee, x => x.MapFrom((u,_) => u.RealEmployee.ToMobileDTO()))
                .ForMember(x => x.ShowDeclension, x => x.MapFrom(_ => UserService.Roles.Contains("Admin")))
                .ForMember(x => x.ShowLogoutButton, x => x.MapFrom(GetShowLogoutButton))
                .ForMember(x => x.AggregatedProfiles, x => x.MapFrom((u, a) => Profiles.AggregatedFor(u)))
                .ForMember(x => x.ShowOrganization, x => x.Ignore())
                .ForMember(x => x.ShowUserSettings, x => x.Ignore())
                .ForMember(x => x.ProductModeBadge, x => x.MapFrom(GetProductModeBadge))
                .ForMember(x => x.ImpersonationMode, x => x.MapFrom(_ => GetImpersonationMode()));
        }

        private bool GetShowLogoutButton( User user, UserMobileDTO dto)
        {
            // The button is hidden when the Butler options enable fakes; user and dto are unused.
            return !ButlerOptions.UseFakes;
        }

        private BadgeMobileDTO GetProductModeBadge(User user, UserMobileDTO dto)
        {
            // An expired licence overrides the configured badge with a fixed error-coloured badge.
            if (LicenseStatus.IsExpired())
            {
                return new BadgeMobileDTO("Лицензия истекла", PaletteColorVariant.Error);
            }

            return ProductModeBadgeConfig.BadgeMobile;
        }

        private ImpersonationMode GetImpersonationMode()
        {
            // The roles are checked in order, so a caller with both Impersonator and
            // ReadOnlyImpersonator roles gets Impersonator.
            if (UserService.Roles.Contains("Impersonator"))
            {
                return ImpersonationMode.Impersonator;
            }
            
            if (UserService.Roles.Contains("ReadOnlyImpersonator"))
            {
                return ImpersonationMode.ReadOnlyImpersonator;
            }

            return ImpersonationMode.None;
        }
    }
}
