// Stands in for OrgStructure (OrgStructure.Search), the client library of the org-structure service, which no package registry serves.
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using Cyriren.SearchEngine;
using OrgStructure.Model;
using T = OrgStructure.Search.OrgStructureSearchTokens;

namespace OrgStructure.Search;

/// <summary>
/// Tokens of the search view's documents. Unit tokens are filled for units, person tokens for
/// people, appointment tokens for appointments; every document has its kind and id.
/// </summary>
internal sealed class OrgSearchDocumentDefinition : DocumentDefinition<OrgSearchDocument>
{
    public override void Build(IDocumentDefinitionBuilder<OrgSearchDocument> builder)
    {
        builder.Id(x => x.Id);
        builder.Token(T.Item, "Объект оргструктуры").Value(x => x.Item).Enum();
        builder.Token(T.Id, "Идентификатор").Value(x => x.Id);

        // Units.
        builder.TextToken(T.OrgUnit.DisplayName, "Подразделение")
            .Values(x => Units(x.OrgUnit))
            .String(x => x.Name, true)
            .Terms(x => new[] { x.Name, x.FullName, x.Number }.Where(t => !string.IsNullOrWhiteSpace(t)));
        builder.Token(T.OrgUnit.Number, "Номер подразделения").Values(x => Units(x.OrgUnit).Select(u => u.Number));
        UnitsToken(builder, T.OrgUnit.OrgUnitAndAncestors, "Подразделение (с вложенными)",
            x => x.OrgUnit == null ? [] : OrgSearchDocument.WithAncestors(x.OrgUnit));
        builder.Token(T.OrgUnit.Level, "Уровень подразделения").Values(x => Units(x.OrgUnit).Select(u => u.Level)).Enum().String(LevelName);
        builder.Token(T.OrgUnit.Type, "Тип подразделения").Values(x => Units(x.OrgUnit).Select(u => u.Type));

        // People.
        builder.TextToken(T.Person.Name, "Сотрудник")
            .Values(x => People(x.Person))
            .String(x => x.GetFullName(), true)
            .Terms(x => new[] { x.LastName, x.FirstName, x.MiddleName, x.GetFullName(), x.Email, x.AuthEmail }
                .Where(t => !string.IsNullOrWhiteSpace(t)));
        builder.Token(T.Person.Phone, "Телефон").Values(x => People(x.Person).SelectMany(p => p.Phones));
        builder.Token(T.Person.Location, "Расположение").Values(x => People(x.Person).SelectMany(p => p.Locations));
        builder.Token(T.Person.PostName, "Должность")
            .Values(x => People(x.Person).SelectMany(p => p.GetActiveAppointments()).Select(a => a.StaffPosition.PostName));
        UnitsToken(builder, T.Person.OrgUnitAndAncestors, "Подразделение",
            x => x.Person == null ? [] : OrgSearchDocument.GetOrgUnits(x.Person).SelectMany(OrgSearchDocument.WithAncestors));
        UnitsToken(builder, T.Person.OrganizationName, "Организация",
            x => x.Person == null ? [] : OrgSearchDocument.GetOrgUnits(x.Person).Select(OrgSearchDocument.GetOrganizationUnit));
        UnitsToken(builder, T.Person.OrgUnitName, "Подразделение сотрудника",
            x => x.Person == null ? [] : OrgSearchDocument.GetOrgUnits(x.Person));

        // Appointments.
        UnitsToken(builder, T.Appointment.OrgUnitAndAncestors, "Подразделение",
            x => x.Appointment == null ? [] : OrgSearchDocument.WithAncestors(x.Appointment.OrgUnit));
        UnitsToken(builder, T.Appointment.OrganizationName, "Организация",
            x => x.Appointment == null ? [] : [OrgSearchDocument.GetOrganizationUnit(x.Appointment.OrgUnit)]);
        UnitsToken(builder, T.Appointment.OrgUnitName, "Подразделение назначения",
            x => x.Appointment == null ? [] : [x.Appointment.OrgUnit]);
        builder.TextToken(T.Appointment.PersonName, "Сотрудник")
            .Values(x => Appointments(x.Appointment).Select(a => a.Person))
            .Guid(x => x.Id, true)
            .String(x => x.GetFullName())
            .Terms(x => new[] { x.LastName, x.FirstName, x.MiddleName, x.GetFullName() }.Where(t => !string.IsNullOrWhiteSpace(t)));
        builder.Token(T.Appointment.PostName, "Должность").Values(x => Appointments(x.Appointment).Select(a => a.StaffPosition.PostName));
        builder.Token(T.Appointment.IsChief, "Руководитель подразделения").Values(x => Appointments(x.Appointment).Select(a => a.IsChief()));
        builder.Token(T.Appointment.IsManager, "Руководство подразделения")
            .Values(x => Appointments(x.Appointment).Select(a => a.StaffPosition.IsManager));
        builder.Token(T.Appointment.IsTopManager, "Топ-менеджер").Values(x => Appointments(x.Appointment).Select(a => a.IsTopManager()));
        builder.Token(T.Appointment.OrgUnitLevel, "Уровень подразделения")
            .Values(x => Appointments(x.Appointment).Select(a => a.OrgUnit.Level)).Enum().String(LevelName);

        builder.Tokens([]).Build(this);
    }

    /// <summary>A token of units, matched by unit id and shown by unit name.</summary>
    private static void UnitsToken(IDocumentDefinitionBuilder<OrgSearchDocument> builder, string name, string displayName,
        Func<OrgSearchDocument, IEnumerable<OrgUnit>> units) =>
        builder.Token(name, displayName)
            .Values(x => units(x).Where(u => u != null).Distinct())
            .Guid(x => x.Id, true)
            .String(x => x.Name);

    /// <summary>The display name of a level (an aliased level may print under either of its names).</summary>
    private static string LevelName(OrgUnitLevel level) =>
        typeof(OrgUnitLevel).GetField(level.ToString())?.GetCustomAttribute<DisplayAttribute>()?.GetName() ?? level.ToString();

    private static IEnumerable<OrgUnit> Units(OrgUnit orgUnit) => orgUnit == null ? [] : [orgUnit];

    private static IEnumerable<Person> People(Person person) => person == null ? [] : [person];

    private static IEnumerable<Appointment> Appointments(Appointment appointment) => appointment == null ? [] : [appointment];
}
