/*
 * Maps employee profiles to and from the mobile DTO with only the base converter's default setup.
 */
using Demands.Core.Model.Profiles;
using Demands.Mobile.DTO.OrgStructure.Employee;

namespace Demands.Core.Converters.Mobile.Employee
{
    public class ProfileMobileDTOConverter : Mobile.AutomapperMobileDTOConverter<Model.Profiles.Profile, ProfileMobileDTO>
    {
    }
}
