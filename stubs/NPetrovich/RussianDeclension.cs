// Stand-in for NPetrovich: the rule table. Endings (lower case) and what replaces them in the
// genitive, dative, accusative, instrumental and prepositional; written from the declension
// patterns of Russian nouns and adjectives, covering the common endings of names.
namespace NPetrovich;

/// <summary>
/// Keeps only a few exception lists: four fleeting-vowel stems, some male names in -а and some
/// female names in -ь. NPetrovich instead declines by the much longer exception and suffix lists of
/// the petrovich rule set, so a rarer name may come out differently here.
/// </summary>
internal static class RussianDeclension
{
    private const string Hushing = "жшчщ";
    private const string HushingOrC = "жшчщц";
    private const string Velar = "гкх";
    private const string Vowels = "аеёиоуыэюя";

    /// <summary>Endings for Genitive, Dative, Accusative, Instrumental, Prepositional.</summary>
    private sealed record Rule(int Cut, string[] Endings);

    private static Rule R(int cut, string gen, string dat, string acc, string ins, string prep) =>
        new(cut, new[] { gen, dat, acc, ins, prep });

    // Masculine first names whose stem loses its vowel ("Павел" - "Павла").
    private static readonly Dictionary<string, string> FleetingStems = new()
    {
        ["павел"] = "павл", ["лев"] = "льв", ["пётр"] = "петр", ["петр"] = "петр"
    };

    private static readonly HashSet<string> MaleNamesInA = new()
    {
        "никита", "илья", "фома", "кузьма", "лука", "савва", "данила", "гаврила", "фока", "иона", "мина",
        "миша", "саша", "паша", "гоша", "лёша", "леша", "дима", "вова", "ваня", "петя", "коля", "толя", "федя", "серёжа",
        "сережа", "слава", "женя", "валера", "витя", "юра", "стёпа", "степа", "гена", "боря", "костя", "алёша", "алеша"
    };

    private static readonly HashSet<string> FemaleNamesInSoftSign = new()
    {
        "любовь", "нинель", "адель", "ассоль", "есфирь", "рахиль", "юдифь", "эсфирь", "руфь", "агарь"
    };

    /// <summary>Applies <paramref name="inflect"/> to each part of a hyphenated name and keeps the letter case.</summary>
    public static string Inflect(string text, Case @case, Func<string, string> inflect)
    {
        if (string.IsNullOrWhiteSpace(text) || @case == Case.Nominative) return text;
        var parts = text.Trim().Split('-');
        for (var i = 0; i < parts.Length; i++)
        {
            var part = parts[i];
            if (part.Length == 0) continue;
            var lower = part.ToLowerInvariant();
            var result = inflect(lower);
            parts[i] = MatchCase(part, lower, result);
        }

        return string.Join('-', parts);
    }

    public static string FirstName(string word, Gender gender, Case @case)
    {
        if (gender == Gender.Androgynous) gender = FirstNameGender(word);
        if (FleetingStems.TryGetValue(word, out var stem) && gender != Gender.Female)
        {
            return stem + Endings(R(0, "а", "у", "а", "ом", "е"), @case);
        }

        if (word == "любовь") return Apply(word, R(2, "ви", "ви", "вь", "вью", "ви"), @case);
        return Noun(word, gender == Gender.Female ? Gender.Female : Gender.Male, @case);
    }

    public static string MiddleName(string word, Case @case)
    {
        if (word.EndsWith("ич")) return Apply(word, R(0, "а", "у", "а", "ем", "е"), @case);
        if (word.EndsWith("на")) return Apply(word, R(1, "ы", "е", "у", "ой", "е"), @case);
        return word;
    }

    public static string LastName(string word, Gender gender, Case @case)
    {
        if (gender == Gender.Androgynous) gender = LastNameGender(word);
        if (EndsWithAny(word, "их", "ых", "ко", "аго", "яго") || EndsWithVowel(word, "еёиоуыэю")) return word;

        if (gender == Gender.Female)
        {
            if (EndsWithAny(word, "ова", "ева", "ёва", "ина", "ына")) return Apply(word, R(1, "ой", "ой", "у", "ой", "ой"), @case);
            if (word.EndsWith("ая")) return Apply(word, R(2, Soft(word, 2) ? "ей" : "ой", Soft(word, 2) ? "ей" : "ой", "ую", Soft(word, 2) ? "ей" : "ой", Soft(word, 2) ? "ей" : "ой"), @case);
            if (word.EndsWith("яя")) return Apply(word, R(2, "ей", "ей", "юю", "ей", "ей"), @case);
            if (word.EndsWith("а") || word.EndsWith("я")) return Noun(word, Gender.Female, @case);
            return word;
        }

        if (EndsWithAny(word, "ов", "ев", "ёв", "ин", "ын")) return Apply(word, R(0, "а", "у", "а", "ым", "е"), @case);
        if (EndsWithAny(word, "ский", "цкий", "ой", "ый", "ий")) return Adjective(word, @case);
        return Noun(word, Gender.Male, @case);
    }

    /// <summary>Declines a noun by its ending; masculine nouns are animate (accusative = genitive).</summary>
    public static string Noun(string word, Gender gender, Case @case)
    {
        if (word.Length < 2) return word;
        var last = word[^1];
        var before = word[^2];
        if (word.EndsWith("ия")) return Apply(word, R(1, "и", "и", "ю", "ей", "и"), @case);
        if (last == 'а')
        {
            var gen = Velar.Contains(before) || Hushing.Contains(before) ? "и" : "ы";
            var ins = HushingOrC.Contains(before) ? "ей" : "ой";
            return Apply(word, R(1, gen, "е", "у", ins, "е"), @case);
        }

        if (last == 'я') return Apply(word, R(1, "и", "е", "ю", "ей", "е"), @case);
        if (gender == Gender.Female)
        {
            return last == 'ь' ? Apply(word, R(1, "и", "и", "ь", "ью", "и"), @case) : word;
        }

        if (word.EndsWith("ий")) return Apply(word, R(1, "я", "ю", "я", "ем", "и"), @case);
        if (last == 'й' || last == 'ь') return Apply(word, R(1, "я", "ю", "я", "ем", "е"), @case);
        if (Vowels.Contains(last)) return word;
        var insM = HushingOrC.Contains(last) ? "ем" : "ом";
        return Apply(word, R(0, "а", "у", "а", insM, "е"), @case);
    }

    /// <summary>Declines an adjective (or an adjectival surname) by its ending, animate masculine.</summary>
    public static string Adjective(string word, Case @case)
    {
        if (word.Length <= 3) return Noun(word, Gender.Male, @case);
        if (word.EndsWith("ая"))
        {
            var soft = Soft(word, 2);
            return Apply(word, R(2, soft ? "ей" : "ой", soft ? "ей" : "ой", "ую", soft ? "ей" : "ой", soft ? "ей" : "ой"), @case);
        }

        if (word.EndsWith("яя")) return Apply(word, R(2, "ей", "ей", "юю", "ей", "ей"), @case);
        if (word.EndsWith("ый")) return Apply(word, R(2, "ого", "ому", "ого", "ым", "ом"), @case);
        if (word.EndsWith("ой"))
        {
            var ins = Velar.Contains(word[^3]) || Hushing.Contains(word[^3]) ? "им" : "ым";
            return Apply(word, R(2, "ого", "ому", "ого", ins, "ом"), @case);
        }

        if (word.EndsWith("ий"))
        {
            var hard = Velar.Contains(word[^3]);
            return Apply(word, hard ? R(2, "ого", "ому", "ого", "им", "ом") : R(2, "его", "ему", "его", "им", "ем"), @case);
        }

        return word;
    }

    public static bool IsAdjective(string word)
    {
        var lower = word.ToLowerInvariant();
        return lower.Length > 3 && EndsWithAny(lower, "ый", "ий", "ой", "ая", "яя");
    }

    public static bool IsCyrillicWord(string word) => word.All(c => c is >= 'а' and <= 'я' or >= 'А' and <= 'Я' or 'ё' or 'Ё' or '-');

    public static Gender FirstNameGender(string firstName)
    {
        var word = firstName?.Trim().ToLowerInvariant();
        if (string.IsNullOrEmpty(word)) return Gender.Androgynous;
        if (MaleNamesInA.Contains(word)) return Gender.Male;
        if (FemaleNamesInSoftSign.Contains(word)) return Gender.Female;
        var last = word[^1];
        if (last is 'а' or 'я') return Gender.Female;
        if (last == 'ь' || last == 'й' || (!Vowels.Contains(last) && char.IsLetter(last) && last is >= 'а' and <= 'я')) return Gender.Male;
        return Gender.Androgynous;
    }

    public static Gender LastNameGender(string lastName)
    {
        var word = lastName?.Trim().ToLowerInvariant();
        if (string.IsNullOrEmpty(word)) return Gender.Androgynous;
        if (EndsWithAny(word, "ова", "ева", "ёва", "ина", "ына", "ская", "цкая", "ая")) return Gender.Female;
        if (EndsWithAny(word, "ов", "ев", "ёв", "ин", "ын", "ский", "цкий", "ой", "ый")) return Gender.Male;
        return Gender.Androgynous;
    }

    private static bool Soft(string word, int endingLength) =>
        word.Length > endingLength && (Hushing.Contains(word[^(endingLength + 1)]) || word[^(endingLength + 1)] == 'н' && word.EndsWith("няя"));

    private static string Apply(string word, Rule rule, Case @case) =>
        word[..^rule.Cut] + Endings(rule, @case);

    private static string Endings(Rule rule, Case @case) => @case switch
    {
        Case.Genitive => rule.Endings[0],
        Case.Dative => rule.Endings[1],
        Case.Accusative => rule.Endings[2],
        Case.Instrumental => rule.Endings[3],
        Case.Prepositional => rule.Endings[4],
        _ => throw new ArgumentOutOfRangeException(nameof(@case))
    };

    private static bool EndsWithAny(string word, params string[] endings) => endings.Any(word.EndsWith);

    private static bool EndsWithVowel(string word, string vowels) => word.Length > 0 && vowels.Contains(word[^1]);

    /// <summary>Upper case stays upper case; otherwise the original letters of the unchanged part are kept.</summary>
    private static string MatchCase(string original, string lower, string result)
    {
        if (original.Length > 1 && original.All(c => !char.IsLetter(c) || char.IsUpper(c))) return result.ToUpperInvariant();
        var chars = result.ToCharArray();
        for (var i = 0; i < chars.Length && i < original.Length; i++)
        {
            if (lower[i] == chars[i]) chars[i] = original[i];
        }

        return new string(chars);
    }
}
