/*
 * Inflects Russian personal names and free phrases into grammatical cases. Each name method builds
 * a throwaway Petrovich object with only one name part set, resolves the gender, inflects, and
 * reads the same part back. Phrases go through Declension.Profession with a numeric case code
 * instead. Any failure there is logged and the input is returned unchanged. The logger is the only
 * state kept between calls.
 */
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Organization;
using Demands.Services.LanguageUtils.Declensions;
using Microsoft.Extensions.Logging;
using NPetrovich;
using NPetrovich.Utils;
using Gender = Demands.Core.Model.Organization.Gender;

namespace Demands.Infrastructure.Language;

public class DeclensionEngine : IDeclensionEngine
{
    public DeclensionEngine(ILogger<DeclensionService> logger)
    {
        _logger = logger;
    }

    /// <summary>
    /// Returns femaleName only when the resolved gender is Female; every other NPetrovich gender
    /// falls back to maleName.
    /// </summary>
    public TextType GetTextType(Gender? gender, string name, TextType maleName, TextType femaleName)
    {
        return GetPetrGender(gender, name) switch
        {
            NPetrovich.Gender.Female => femaleName,
            _ => maleName,
        };
    }

    public string GetFirstName(DeclensionCase declensionCase, Gender? gender, string firstName)
    {
        // When gender is null, detection runs on this same string via GetPetrGender.
        var petrovich = new Petrovich { FirstName = firstName, Gender = GetPetrGender(gender, firstName) };
        petrovich.InflectFirstNameTo(ToNPetrovichCase(declensionCase));
        return petrovich.FirstName;
    }

    public string GetMiddleName(DeclensionCase declensionCase, Gender? gender, string middleName)
    {
        var petrovich = new Petrovich { MiddleName = middleName, Gender = GetPetrGender(gender, middleName) };
        petrovich.InflectMiddleNameTo(ToNPetrovichCase(declensionCase));
        return petrovich.MiddleName;
    }

    public string GetLastName(DeclensionCase declensionCase, Gender? gender, string lastName)
    {
        var petrovich = new Petrovich { LastName = lastName, Gender = GetPetrGender(gender, lastName) };
        petrovich.InflectLastNameTo(ToNPetrovichCase(declensionCase));
        return petrovich.LastName;
    }

    /// <summary>
    /// Errors from ToDeclensionCaseNumber are thrown inside the try, so an unknown case is also
    /// logged and returns the phrase unchanged instead of throwing.
    /// </summary>
    public string GetPhrase(string phrase, DeclensionCase declensionCase)
    {
        try
        {
            return Declension.Profession(phrase, ToDeclensionCaseNumber(declensionCase), 4);
        }
        catch (Exception ex)
        {
            _logger.LogWarning(ex, "Can not declense word {Word} to {DeclensionCase}", phrase, declensionCase);
            return phrase;
        }
    }

    /// <summary>
    /// An explicit gender always wins. Null triggers detection with the name placed in the
    /// FirstName slot, even when the caller is inflecting a middle or last name; for example,
    /// GetLastName with a null gender guesses from the surname as if it were a first name.
    /// </summary>
    private static NPetrovich.Gender GetPetrGender(Gender? gender, string name)
    {
        return gender == null
            ? GenderUtils.Determinator.Determinate(new Petrovich { FirstName = name })
            : ToNPetrovichGender(gender.Value);
    }

    /// <summary>
    /// An undefined enum value throws here, and the name methods let it propagate, unlike
    /// GetPhrase.
    /// </summary>
    private static NPetrovich.Gender ToNPetrovichGender(Gender gender)
    {
        return gender switch
        {
            Gender.Male => NPetrovich.Gender.Male,
            Gender.Female => NPetrovich.Gender.Female,
            _ => throw new ArgumentOutOfRangeException(nameof(gender)),
        };
    }

    private NPetrovich.Case ToNPetrovichCase(DeclensionCase declensionCase)
    {
        switch (declensionCase)
        {
            case DeclensionCase.Nominative:
                return NPetrovich.Case.Nominative;
            case DeclensionCase.Dative:
                return NPetrovich.Case.Dative;
            case DeclensionCase.Accusative:
                return NPetrovich.Case.Accusative;
            case DeclensionCase.Genitive:
                return NPetrovich.Case.Genitive;
            case DeclensionCase.Instrumental:
                return NPetrovich.Case.Instrumental;
            case DeclensionCase.Prepositional:
                return NPetrovich.Case.Prepositional;
            default:
                throw new ArgumentOutOfRangeException(nameof(declensionCase));
        }
    }

    /// <summary>
    /// The numbers follow the order written here (Dative 2, Accusative 3, Genitive 4), so changing
    /// them changes which case a phrase is declined to.
    /// </summary>
    private int ToDeclensionCaseNumber(DeclensionCase declensionCase)
    {
        switch (declensionCase)
        {
            case DeclensionCase.Nominative:
                return 1;
            case DeclensionCase.Dative:
                return 2;
            case DeclensionCase.Accusative:
                return 3;
            case DeclensionCase.Genitive:
                return 4;
            case DeclensionCase.Instrumental:
                return 5;
            case DeclensionCase.Prepositional:
                return 6;
            default:
                throw new ArgumentOutOfRangeException(nameof(declensionCase));
        }
    }

    /// <summary>
    /// Used only by GetPhrase.
    /// </summary>
    private ILogger<DeclensionService> _logger;
}
