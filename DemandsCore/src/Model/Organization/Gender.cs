namespace Demands.Core.Model.Organization;

/// <summary>
/// Gender of a person; drives word endings and name declension.
/// </summary>
/// <remarks>
/// Some callers name the male value <c>Man</c> or <c>Мужской</c>; those are aliases. Each value's
/// main name is declared first (values in ascending order) so that <see cref="Enum.ToString()"/>
/// and JSON give the main name.
/// </remarks>
[Newtonsoft.Json.JsonConverter(typeof(CanonicalEnumNameConverter))]
public enum Gender
{
    Male = 0,
    Man = Male,
    Мужской = Male,

    Female = 1
}
