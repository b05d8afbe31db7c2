// Stand-in for the phrase declension its caller (Demands.Infrastructure.Language.DeclensionEngine)
// reaches through the NPetrovich namespaces: declines a post or profession phrase such as
// "главный бухгалтер" or "начальник отдела кадров" (leading adjectives and the head noun change,
// the words after the head noun stay).
namespace NPetrovich;

public static class Declension
{
    /// <param name="phrase">The phrase in the nominative.</param>
    /// <param name="caseNumber">1 nominative, 2 dative, 3 accusative, 4 genitive, 5 instrumental,
    /// 6 prepositional (the numbering the caller uses).</param>
    /// <param name="maxWords">How many leading words may change at most.</param>
    public static string Profession(string phrase, int caseNumber, int maxWords)
    {
        var @case = caseNumber switch
        {
            1 => Case.Nominative,
            2 => Case.Dative,
            3 => Case.Accusative,
            4 => Case.Genitive,
            5 => Case.Instrumental,
            6 => Case.Prepositional,
            _ => throw new ArgumentOutOfRangeException(nameof(caseNumber), caseNumber, "Case numbers are 1 to 6.")
        };
        if (string.IsNullOrWhiteSpace(phrase) || @case == Case.Nominative) return phrase;

        var words = phrase.Split(' ');
        var changed = 0;
        for (var i = 0; i < words.Length && changed < maxWords; i++)
        {
            var word = words[i];
            if (word.Length == 0) continue;
            if (RussianDeclension.IsAdjective(word))
            {
                words[i] = RussianDeclension.Inflect(word, @case, w => RussianDeclension.Adjective(w, @case));
                changed++;
                continue;
            }

            if (!RussianDeclension.IsCyrillicWord(word)) break;
            words[i] = RussianDeclension.Inflect(word, @case, w => RussianDeclension.Noun(w, Gender.Male, @case));
            break;
        }

        return string.Join(' ', words);
    }
}
