/*
 * Lets string.IsNullOrWhiteSpace be called as an extension method, even on a null string.
 */
namespace Demands.Mobile.Extensions;

internal static class StringExtensions
{
    public static bool IsNullOrWhiteSpace(this string self)
        => string.IsNullOrWhiteSpace(self);
}
