// Stand-in for NPetrovich: declines the first, middle and last name it holds, in place, by the rules
// of Russian grammar (own compact rule table in RussianDeclension).
namespace NPetrovich;

public class Petrovich
{
    public string FirstName { get; set; }
    public string MiddleName { get; set; }
    public string LastName { get; set; }

    /// <summary>Androgynous: the gender is read from the form of each name.</summary>
    public Gender Gender { get; set; }

    public Petrovich InflectFirstNameTo(Case @case)
    {
        FirstName = RussianDeclension.Inflect(FirstName, @case, word => RussianDeclension.FirstName(word, Gender, @case));
        return this;
    }

    public Petrovich InflectMiddleNameTo(Case @case)
    {
        MiddleName = RussianDeclension.Inflect(MiddleName, @case, word => RussianDeclension.MiddleName(word, @case));
        return this;
    }

    public Petrovich InflectLastNameTo(Case @case)
    {
        LastName = RussianDeclension.Inflect(LastName, @case, word => RussianDeclension.LastName(word, Gender, @case));
        return this;
    }
}
