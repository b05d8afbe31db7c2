// Stand-in for NPetrovich (declension of Russian first, middle and last names): grammatical
// gender and case.
namespace NPetrovich;

public enum Gender
{
    Androgynous,
    Male,
    Female
}

public enum Case
{
    Nominative,
    Genitive,
    Dative,
    Accusative,
    Instrumental,
    Prepositional
}
