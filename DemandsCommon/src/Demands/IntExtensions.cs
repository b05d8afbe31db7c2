namespace Demands;

public static class IntExtensions
{
    /// <summary>
    /// The number with the Russian word form that agrees with it: <paramref name="variants"/> are the forms for
    /// 1 (21, 101), for 2–4 (22–24) and for 0, 5–20 (11–14, 25). With too few forms the number is given alone.
    /// </summary>
    public static string ToQuantity(this int source, params string[] variants)
    {
        var variant = source % 10 == 1 && source % 100 != 11
            ? 0
            : source % 10 >= 2 && source % 10 <= 4 && (source % 100 < 10 || source % 100 >= 20) ? 1 : 2;

        return variants != null && variant < variants.Length
            ? $"{source} {variants[variant]}"
            : source.ToString();
    }
}
