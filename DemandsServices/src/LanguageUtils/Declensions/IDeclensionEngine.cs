/*
 * Gender is nullable in every member, and first, middle and last names are separate calls, each
 * taking the target DeclensionCase; GetPhrase declines free text without any gender.
 */
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Organization;

namespace Demands.Services.LanguageUtils.Declensions;

/// <summary>
/// Выполняет склонение.
/// </summary>
public interface IDeclensionEngine
{
    /// <summary>
    /// Returns a TextType given the gender, the name and the two candidate values maleName and
    /// femaleName.
    /// </summary>
    TextType GetTextType(Gender? gender, string name, TextType maleName, TextType femaleName);
    string GetFirstName(DeclensionCase declensionCase, Gender? gender, string firstName);
    string GetMiddleName(DeclensionCase declensionCase, Gender? gender, string middleName);
    string GetLastName(DeclensionCase declensionCase, Gender? gender, string lastName);
    string GetPhrase(string phrase, DeclensionCase declensionCase);
}
