using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using System.Collections.Generic;

namespace Demands.Services.Profiles;

/// <summary>
/// Составитель списка профилей для входа.
/// </summary>
public interface IProfileProvider
{
    /// <summary>
    /// Получить профили для работы с документами, созданными этим сотрудником.
    /// </summary>
    List<Profile> GetMyProfiles(Employee employee);

    /// <summary>
    /// Получить профили для работы с документами, в которых указан этот сотрудник.
    /// </summary>
    List<Profile> GetProfilesWithMe(Appointment appointment);
}
