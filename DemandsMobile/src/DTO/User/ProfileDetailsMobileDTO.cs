/*
 * Pairs a profile with a restrictions object.
 */
using Demands.Mobile.DTO.OrgStructure.Employee;

namespace Demands.Mobile.DTO.User
{
    public class ProfileDetailsMobileDTO : MobileDTO
    {
        public ProfileMobileDTO Profile { get; set; }

        public ProfileRestrictionsMobileDTO Restrictions { get; set; }
    }
}
