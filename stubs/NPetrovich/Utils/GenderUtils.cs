// Stand-in for NPetrovich.Utils: tells the gender of a person from the patronymic, the first name
// or the last name.
namespace NPetrovich.Utils;

public static class GenderUtils
{
    public static GenderDeterminator Determinator { get; } = new();

    /// <summary>From a patronymic: -ич/-оглы male, -на/-кызы female, anything else undetermined.</summary>
    public static Gender Detect(string middleName)
    {
        var word = middleName?.Trim().ToLowerInvariant();
        if (string.IsNullOrEmpty(word)) return Gender.Androgynous;
        if (word.EndsWith("ич") || word.EndsWith("оглы") || word.EndsWith("улы")) return Gender.Male;
        if (word.EndsWith("на") || word.EndsWith("кызы") || word.EndsWith("қызы")) return Gender.Female;
        return Gender.Androgynous;
    }
}

public sealed class GenderDeterminator
{
    internal GenderDeterminator()
    {
    }

    /// <summary>The patronymic decides when it can; then the first name; then the last name.</summary>
    public Gender Determinate(Petrovich petrovich)
    {
        ArgumentNullException.ThrowIfNull(petrovich);
        var byMiddle = GenderUtils.Detect(petrovich.MiddleName);
        if (byMiddle != Gender.Androgynous) return byMiddle;
        var byFirst = RussianDeclension.FirstNameGender(petrovich.FirstName);
        if (byFirst != Gender.Androgynous) return byFirst;
        return RussianDeclension.LastNameGender(petrovich.LastName);
    }
}
