/*
 * Helpers for reading an enum member's display name and for testing whether a value is in a list.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;

namespace Demands.Mobile.Extensions;

public static class EnumExtension
{
    /// <summary>
    /// Returns null when the value names no single member, for example an undefined number or
    /// combined flags, or when the member has no DisplayAttribute.
    /// </summary>
    public static string GetDisplayName<T>(this T self)
        where T : Enum
        => self.GetType().GetMember(self.ToString()).SingleOrDefault()?.GetCustomAttribute<DisplayAttribute>()?.Name;

    public static bool In<T>(this T self, params T[] values)
        where T : Enum
        => values.Contains(self);

    public static bool In<T>(this T? self, params T[] values)
        where T : struct, Enum
        => self != null && values.Contains(self.Value);
}
