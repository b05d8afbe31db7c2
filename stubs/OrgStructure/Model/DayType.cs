// Stands in for OrgStructure (OrgStructure.Model), the client library of the org-structure service, which no package registry serves.
namespace OrgStructure.Model;

public enum DayType
{
    WorkDay,
    ShortTimeWorkDay,
    Rest,
    ExtraRest,
    NonWorkDay
}
