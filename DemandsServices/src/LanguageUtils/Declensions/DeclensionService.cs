/*
 * Declines phrases and people's names into a grammatical case. Each public entry returns blank
 * text or the nominative unchanged. Otherwise it looks in the cache for a correction stored for
 * that exact text, case and text type, and only then computes a form. Phrases go through the
 * correction rules in order and fall back to the engine. Names are split into parts that the
 * engine declines one by one. Person and ShortName are reached only through Text and
 * LastNameWithInitials.
 */
using Demands.Core;
using Demands.Core.Data.DTO;
using Demands.Core.Model;
using Demands.Core.Model.Organization;
using Demands.Services.LanguageUtils.Declensions.DeclensionRules;

namespace Demands.Services.LanguageUtils.Declensions;

/// <summary>
/// Declension in three steps: a correction stored by an administrator for the exact text wins;
/// then the correction rules for phrases the engine gets wrong; then the engine itself.
/// </summary>
public class DeclensionService(IDeclensionEngine engine, DeclensionCache cache, IEnumerable<DeclensionCorrectionRule> rules, IGenderService genderService) : IDeclensionService
{
    /// <summary>
    /// The rules are copied to a list once, so every call walks the same rules in the order they
    /// were given.
    /// </summary>
    private readonly IReadOnlyList<DeclensionCorrectionRule> _rules = rules.ToList();

    public string Phrase(string phrase, DeclensionCase declensionCase)
    {
        // The nominative is the form the input already has, so nothing needs declining.
        if (string.IsNullOrWhiteSpace(phrase) || declensionCase == DeclensionCase.Nominative)
            return phrase;

        // A null or empty cached value counts as no correction, so the search goes on to the
        // rules.
        var corrected = cache.GetDeclension(phrase, declensionCase, TextType.Phrase);
        if (!string.IsNullOrEmpty(corrected))
            return corrected;

        foreach (var rule in _rules)
        {
            // Words before the matched text go back to the engine in the same case. The first rule
            // that matches returns at once, so later rules and the engine are skipped.
            if (rule.TryCorrect(phrase, declensionCase, x => engine.GetPhrase(x, declensionCase), out var result))
                return result;
        }

        return engine.GetPhrase(phrase, declensionCase);
    }

    public string Text(TextType textType, string text, DeclensionCase declensionCase)
    {
        if (string.IsNullOrWhiteSpace(text) || declensionCase == DeclensionCase.Nominative)
            return text;

        var corrected = cache.GetDeclension(text, declensionCase, textType);
        if (!string.IsNullOrEmpty(corrected))
            return corrected;

        // No gender is passed for a single name part. Phrase and the types without their own
        // branch go to Phrase, which looks in the cache again under the Phrase type before trying
        // the rules.
        return textType switch
        {
            TextType.Surname => engine.GetLastName(declensionCase, null, text),
            TextType.Name or TextType.FirstName => engine.GetFirstName(declensionCase, null, text),
            TextType.Patronymic => engine.GetMiddleName(declensionCase, null, text),
            TextType.Person => Person(text, declensionCase, null),
            TextType.ShortName => ShortName(text, declensionCase, null),
            _ => Phrase(text, declensionCase)
        };
    }

    public string LastNameWithInitials(Employee employee, DeclensionCase declensionCase)
    {
        if (employee == null)
            return null;
        // The nominative short name is the cache key, so a stored correction must match it
        // exactly, initials included.
        var shortName = employee.GetLastNameWithInitials();
        if (declensionCase == DeclensionCase.Nominative)
            return shortName;
        var corrected = cache.GetDeclension(shortName, declensionCase, TextType.ShortName);
        // Unlike Text, this path knows the employee's gender and passes it to the engine.
        return !string.IsNullOrEmpty(corrected) ? corrected : ShortName(shortName, declensionCase, employee.Gender);
    }

    public List<DeclensionCorrectionDataDTO> GetAllCacheRecords(TextType textType) => cache.GetAllCacheRecords(textType);

    /// <summary>
    /// "Фамилия Имя Отчество": each part declined as what it is, all in one gender; with none
    /// given, the gender the patronymic tells.
    /// </summary>
    private string Person(string fullName, DeclensionCase declensionCase, Gender? gender)
    {
        var parts = fullName.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0)
            return fullName;
        // A gender is guessed only when there are three or more parts, taking them as last, first
        // and middle name. With one or two parts the gender stays null.
        if (parts.Length > 2)
            gender ??= genderService.DetectIfPossible(new Employee { LastName = parts[0], FirstName = parts[1], MiddleName = parts[2] });
        var result = new List<string> { engine.GetLastName(declensionCase, gender, parts[0]) };
        if (parts.Length > 1)
            result.Add(engine.GetFirstName(declensionCase, gender, parts[1]));
        if (parts.Length > 2)
            result.Add(engine.GetMiddleName(declensionCase, gender, parts[2]));
        // Parts beyond the third are kept as they are: a four-word name gives three declined parts
        // and the fourth unchanged.
        result.AddRange(parts.Skip(3));
        return string.Join(' ', result);
    }

    /// <summary>"Фамилия И.О.": only the last name is declined.</summary>
    private string ShortName(string shortName, DeclensionCase declensionCase, Gender? gender)
    {
        // Splitting at most once keeps everything after the first space in one untouched piece:
        // "Петров И.И." gives "Петров" and "И.И.".
        var parts = shortName.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0)
            return shortName;
        var lastName = engine.GetLastName(declensionCase, gender, parts[0]);
        return parts.Length > 1 ? lastName + " " + parts[1] : lastName;
    }
}
