// Stands in for OrgStructure (OrgStructure.Model), the client library of the org-structure service, which no package registry serves.
namespace OrgStructure.Model;

/// <summary>
/// Kinds of org unit. A unit's <see cref="OrgUnit.Type"/> is free text from the service; these are the
/// well-known values.
/// </summary>
public static class OrgUnitType
{
    public const string Organization = "Организация";
    public const string Administration = "Управление";
    public const string Department = "Отдел";
    public const string Bureau = "Бюро";
    public const string Workshop = "Цех";
    public const string Group = "Группа";
}
