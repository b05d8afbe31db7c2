namespace Demands.Infrastructure;

public static class RomanizeExtensions
{
    private const string Latin = "qwertyuiop[]asdfghjkl;'zxcvbnm,./`QWERTYUIOP{}ASDFGHJKL:\"ZXCVBNM<>?~";
    private const string Cyrillic = "йцукенгшщзхъфывапролджэячсмитьбю.ёЙЦУКЕНГШЩЗХЪФЫВАПРОЛДЖЭЯЧСМИТЬБЮ,Ё";

    private static readonly Dictionary<char, char> Layout =
        Latin.Zip(Cyrillic).ToDictionary(x => x.First, x => x.Second);

    /// <summary>
    /// Reads text typed with the English keyboard layout as if the Russian one had been on
    /// ("ghbdtn" gives "привет"): each key's character is replaced by the Russian character of the
    /// same key; other characters stay. The length does not change; null stays null.
    /// </summary>
    public static string Romanize(this string self)
    {
        if (string.IsNullOrEmpty(self))
        {
            return self;
        }

        return string.Create(self.Length, self, (span, text) =>
        {
            for (var i = 0; i < text.Length; i++)
            {
                span[i] = Layout.TryGetValue(text[i], out var c) ? c : text[i];
            }
        });
    }
}
