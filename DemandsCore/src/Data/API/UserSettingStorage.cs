using Demands.Core.Data.Extensions;
using Demands.Core.Model;

namespace Demands.Core.Data.API;

/// <summary>Queues saving user settings; they are stored whole, under the employee id.</summary>
public static class UserSettingStorage
{
    public static void CreateOrUpdate(UserSettings settings)
    {
        ArgumentNullException.ThrowIfNull(settings);
        ChangeStorage.Update(settings.ToDataDTO());
    }
}
