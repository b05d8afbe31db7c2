// Stands in for OrgStructure (OrgStructure.Search), the client library of the org-structure service, which no package registry serves.
namespace OrgStructure.Search;

/// <summary>
/// Names of the tokens of the organisation's search view, by the kind of document that has them.
/// </summary>
public static class OrgStructureSearchTokens
{
    /// <summary>The kind of the document, see <see cref="OrgStructureItem"/>.</summary>
    internal const string Item = nameof(OrgStructureItem);

    /// <summary>The id of the object the document stands for.</summary>
    internal const string Id = "Id";

    public static class OrgUnit
    {
        public const string DisplayName = "OrgUnit.DisplayName";
        public const string Number = "OrgUnit.Number";
        public const string OrgUnitAndAncestors = "OrgUnit.OrgUnitAndAncestors";
        public const string Level = "OrgUnit.Level";
        public const string Type = "OrgUnit.Type";
    }

    public static class Person
    {
        public const string Name = "Person.Name";
        public const string Phone = "Person.Phone";
        public const string Location = "Person.Location";
        public const string PostName = "Person.PostName";
        public const string OrgUnitAndAncestors = "Person.OrgUnitAndAncestors";
        public const string OrganizationName = "Person.OrganizationName";
        public const string OrgUnitName = "Person.OrgUnitName";
    }

    public static class Appointment
    {
        public const string OrgUnitAndAncestors = "Appointment.OrgUnitAndAncestors";
        public const string OrganizationName = "Appointment.OrganizationName";
        public const string OrgUnitName = "Appointment.OrgUnitName";
        public const string PersonName = "Appointment.PersonName";
        public const string PostName = "Appointment.PostName";
        public const string IsChief = "Appointment.IsChief";
        public const string IsManager = "Appointment.IsManager";
        public const string OrgUnitLevel = "Appointment.OrgUnitLevel";

        /// <summary>Whether the appointment is a top manager's (see <c>Appointment.IsTopManager</c>).</summary>
        internal const string IsTopManager = "Appointment.IsTopManager";
    }
}
