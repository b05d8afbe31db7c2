namespace Demands.Application.Autocompletes;

/// <summary>
/// Retypes text as if the other keyboard layout had been on (Russian ЙЦУКЕН and Latin QWERTY), so
/// "ghbdtn" finds "привет" and "руддщ" finds "hello".
/// </summary>
internal static class KeyboardLayout
{
	private const string Latin = "qwertyuiop[]asdfghjkl;'zxcvbnm,.`";
	private const string Cyrillic = "йцукенгшщзхъфывапролджэячсмитьбюё";

	public static string Switch(string text)
	{
		if (string.IsNullOrEmpty(text))
			return text;

		var chars = text.ToCharArray();
		for (var i = 0; i < chars.Length; i++)
		{
			var lower = char.ToLowerInvariant(chars[i]);
			var latin = Latin.IndexOf(lower);
			var cyrillic = Cyrillic.IndexOf(lower);
			var switched = latin >= 0 ? Cyrillic[latin] : cyrillic >= 0 ? Latin[cyrillic] : lower;
			chars[i] = char.IsUpper(chars[i]) ? char.ToUpperInvariant(switched) : switched;
		}

		return new string(chars);
	}
}
