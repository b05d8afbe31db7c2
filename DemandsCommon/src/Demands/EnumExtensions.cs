using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace Demands;

public static class EnumExtensions
{
    /// <summary>
    /// The name shown to users, from the <see cref="DisplayAttribute"/> of the value; null when the value has
    /// none or is not a single named member (for example, combined flags).
    /// </summary>
    public static string GetDisplayName<T>(this T self) where T : Enum =>
        self.GetType().GetMember(self.ToString()).SingleOrDefault()?.GetCustomAttribute<DisplayAttribute>()?.GetName();
}
