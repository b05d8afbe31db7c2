/*
 * Maps user profiles to ProfileApiDTO using only the behaviour inherited from
 * AutomapperApiDTOConverter.
 */
using Demands.Core.Model.Profiles;
using Demands.DTO.Employee;

namespace Demands.Core.Converters.PublicApi.User;

public class ProfileApiDTOConverter : AutomapperApiDTOConverter<Profile, ProfileApiDTO>
{
}
