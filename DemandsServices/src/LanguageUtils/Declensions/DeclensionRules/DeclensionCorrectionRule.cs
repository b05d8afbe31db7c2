using Demands.Core;

namespace Demands.Services.LanguageUtils.Declensions.DeclensionRules;

/// <summary>
/// A phrase the declension engine gets wrong: the nominative <see cref="CorrectionText"/> and its
/// right forms by case. Applies where the phrase starts with that text or has it after leading
/// words, which are declined as usual.
/// </summary>
public abstract class DeclensionCorrectionRule
{
    protected abstract IReadOnlyDictionary<DeclensionCase, string> CorrectionByDeclensionCase { get; }

    protected abstract string CorrectionText { get; }

    /// <summary>
    /// The phrase in the case with the corrected part; false when the phrase does not contain the
    /// text or the rule has no form for the case.
    /// </summary>
    public bool TryCorrect(string phrase, DeclensionCase declensionCase, Func<string, string> declineLeadingWords, out string result)
    {
        result = null;
        if (string.IsNullOrEmpty(phrase))
            return false;

        var index = phrase.IndexOf(CorrectionText, StringComparison.OrdinalIgnoreCase);
        if (index < 0)
            return false;

        string correction;
        if (declensionCase == DeclensionCase.Nominative)
            correction = phrase.Substring(index, CorrectionText.Length);
        else if (!CorrectionByDeclensionCase.TryGetValue(declensionCase, out correction))
            return false;

        // Keep the capital letter the phrase had.
        if (correction.Length > 0 && char.IsUpper(phrase[index]) && !char.IsUpper(correction[0]))
            correction = char.ToUpper(correction[0]) + correction[1..];

        var leading = phrase[..index].TrimEnd();
        var trailing = phrase[(index + CorrectionText.Length)..];
        if (leading.Length > 0 && declensionCase != DeclensionCase.Nominative)
            leading = declineLeadingWords(leading);

        result = (leading.Length > 0 ? leading + " " : string.Empty) + correction + trailing;
        return true;
    }
}
