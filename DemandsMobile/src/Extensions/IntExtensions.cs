/*
 * Builds Russian quantity strings with the right plural form and converts an int to a Guid.
 */
using System;

namespace Demands.Mobile.Extensions;

internal static class IntExtensions
{
    /// <summary>
    /// Form index: 0 for endings in 1 other than 11, 1 for endings 2 to 4 outside 12 to 14, and 2
    /// otherwise; so 13 gives 2 and 22 gives 1.
    /// </summary>
    private static int GetVariantsNumber(int n)
    {
        if (n % 10 == 1 && n % 100 != 11)
            return 0;
        return (n % 10 >= 2 && n % 10 <= 4 && (n % 100 < 10 || n % 100 >= 20)) ? 1 : 2;
    }

    public static string ToQuantity(this int source, params string[] variants)
        => source.ToFormattedQuantity(null, variants);

    public static string ToFormattedQuantity(this int source, string format, params string[] variants)
    {
        var variantId = GetVariantsNumber(source);
        // If there are too few forms, only the number is returned.
        if (variantId < variants.Length)
            return $"{source.ToString(format)} {variants[variantId]}";
        else
            return source.ToString(format);
    }

    public static Guid ToGuid(this int self)
    {
        var b = new byte[16];
        BitConverter.GetBytes(self).CopyTo(b, 0);
        return new Guid(b);
    }
}
