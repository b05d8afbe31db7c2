namespace Demands.Core.Model;

/// <summary>
/// The kind of text a declension correction applies to.
/// </summary>
public enum TextType
{
    Phrase,
    Person,
    Surname,
    Name,
    Patronymic,
    ShortName,
    JobTitle,
    Department,
    PositionName,
    FirstName,
    GenitiveFirstName,
    DativeFirstName,
    AccusativeFirstName,
    PrepositionalFirstName,
}
