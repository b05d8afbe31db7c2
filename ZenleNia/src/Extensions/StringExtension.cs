/*
 * Lowercases only the first character; empty input throws from Substring.
 */
namespace ZenleNia.Extensions;

public static class StringExtension
{
    public static string Decapitalize(this string str) =>
        str?.Substring(0, 1).ToLower() + str?.Substring(1);
}
