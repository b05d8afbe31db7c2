/*
 * Describes a user: aggregated profiles, employee, impersonation mode, a product-mode badge and
 * display flags.
 */
using Demands.Mobile.DTO.Employee;
using System.Collections.Generic;

namespace Demands.Mobile.DTO.User
{
    public class UserMobileDTO : MobileDTO
    {
        public ICollection<AggregatedProfileMobileDTO> AggregatedProfiles { get; set; }

        public EmployeeMobileDTO Employee { get; set; }

        public ImpersonationMode ImpersonationMode { get; set; }

        public BadgeMobileDTO ProductModeBadge { get; set; }

        /// <summary>
        /// ShowOrganization and ShowUserSettings default to true, while ShowLogoutButton and
        /// ShowDeclension default to false.
        /// </summary>
        public bool ShowOrganization { get; set; } = true;

        public bool ShowUserSettings { get; set; } = true;

        public bool ShowLogoutButton { get; set; }

        public bool ShowDeclension { get; set; }

        public UserMobileDTO()
        {
            // Starts as an empty List behind the ICollection property.
            AggregatedProfiles = new List<AggregatedProfileMobileDTO>();
        }
    }
}
