// Stands in for OrgStructure (OrgStructure.Search), the client library of the org-structure service, which no package registry serves.
using Cyriren.SearchEngine;
using Cyriren.SearchEngine.Queries;
using OrgStructure.Model;
using T = OrgStructure.Search.OrgStructureSearchTokens;

namespace OrgStructure.Search;

/// <summary>
/// Conditions on the documents of the organisation's search view. The relations to a holder
/// appointment are worked out from the organisation when the query is built and matched by
/// document id; the others are matched on the documents' tokens.
/// </summary>
public static class OrgStructureQueryExtensions
{
    public static Query IsPerson(this Query.QueryableDocument doc) => IsItem(doc, OrgStructureItem.Person);

    public static Query IsOrgUnit(this Query.QueryableDocument doc) => IsItem(doc, OrgStructureItem.OrgUnit);

    public static Query IsAppointment(this Query.QueryableDocument doc) => IsItem(doc, OrgStructureItem.Appointment);

    public static Query IsOrgGroup(this Query.QueryableDocument doc) => IsItem(doc, OrgStructureItem.OrgGroup);

    /// <summary>Every word of the term is found in the person's name, e-mail, phones, locations or posts.</summary>
    public static Query PersonMeetsTerm(this Query.QueryableDocument doc, string term) =>
        MeetsTerm(doc, term, T.Person.Name, T.Person.Phone, T.Person.Location, T.Person.PostName);

    /// <summary>Every word of the term is found in the unit's names or number.</summary>
    public static Query OrgUnitMeetsTerm(this Query.QueryableDocument doc, string term) =>
        MeetsTerm(doc, term, T.OrgUnit.DisplayName, T.OrgUnit.Number);

    /// <summary>Every word of the term is found in the appointment's person name, post or unit name.</summary>
    public static Query AppointmentMeetsTerm(this Query.QueryableDocument doc, string term) =>
        MeetsTerm(doc, term, T.Appointment.PersonName, T.Appointment.PostName, T.Appointment.OrgUnitName);

    public static Query OrgUnitHasLevel(this Query.QueryableDocument doc, OrgUnitLevel level) =>
        doc[T.OrgUnit.Level].HasTokenWithId(SearchEngine.GenerateValueId(level));

    public static Query AppointmentIsTopManager(this Query.QueryableDocument doc) =>
        doc[T.Appointment.IsTopManager].HasTokenWithId(SearchEngine.GenerateValueId(true));

    /// <summary>The appointment heads a unit of the level.</summary>
    public static Query AppointmentIsOrgUnitChief(this Query.QueryableDocument doc, OrgUnitLevel level) =>
        doc[T.Appointment.IsChief].HasTokenWithId(SearchEngine.GenerateValueId(true))
        & doc[T.Appointment.OrgUnitLevel].HasTokenWithId(SearchEngine.GenerateValueId(level));

    // Appointments related to the holder.

    public static Query AppointmentIsOrgUnitChiefOf(this Query.QueryableDocument doc, Appointment holder) =>
        IdIn(doc, Occupied([holder.OrgUnit.Chief]));

    public static Query AppointmentIsOrgUnitManagerOf(this Query.QueryableDocument doc, Appointment holder) =>
        IdIn(doc, Occupied(holder.OrgUnit.StaffPositions.Where(x => x.IsManager)));

    public static Query AppointmentIsChildOrgUnitChiefOf(this Query.QueryableDocument doc, Appointment holder) =>
        IdIn(doc, Occupied(holder.OrgUnit.ChildOrgUnits.Select(x => x.Chief)));

    public static Query AppointmentIsDescendantOrgUnitChiefOf(this Query.QueryableDocument doc, Appointment holder) =>
        IdIn(doc, Occupied(holder.OrgUnit.GetAllChildOrgUnits().Select(x => x.Chief)));

    public static Query AppointmentIsHiLevelOrgUnitChiefOf(this Query.QueryableDocument doc, Appointment holder) =>
        IdIn(doc, Occupied([holder.OrgUnit.GetHiLevelOrgUnit().Chief]));

    public static Query AppointmentIsHiLevelOrgUnitManagerOf(this Query.QueryableDocument doc, Appointment holder) =>
        IdIn(doc, Occupied(holder.OrgUnit.GetHiLevelOrgUnit().StaffPositions.Where(x => x.IsManager)));

    public static Query AppointmentIsInOneOrgUnitWith(this Query.QueryableDocument doc, Appointment holder) =>
        IdIn(doc, Occupied(holder.OrgUnit.StaffPositions));

    /// <summary>In the holder's higher-level unit or any unit below it.</summary>
    public static Query AppointmentIsInOneHiLevelOrgUnitWith(this Query.QueryableDocument doc, Appointment holder) =>
        IdIn(doc, Occupied(HiLevelSubtree(holder).SelectMany(x => x.StaffPositions)));

    /// <summary>Above the holder through supervision (at any distance).</summary>
    public static Query AppointmentIsSupervisorOf(this Query.QueryableDocument doc, Appointment holder) =>
        IdIn(doc, Occupied(holder.StaffPosition.GetSupervisors()));

    /// <summary>Below the holder through supervision (at any distance).</summary>
    public static Query AppointmentIsSubordinateOf(this Query.QueryableDocument doc, Appointment holder) =>
        IdIn(doc, Occupied(Subordinates(holder)));

    public static Query AppointmentIsTopManagerSubordinateOf(this Query.QueryableDocument doc, Appointment holder) =>
        IdIn(doc, Occupied(Subordinates(holder)).Where(x => x.IsTopManager()));

    /// <summary>Directly below or directly above the holder.</summary>
    public static Query AppointmentIsSubordinateOrSupervisorOf(this Query.QueryableDocument doc, Appointment holder) =>
        IdIn(doc, Occupied(holder.StaffPosition.GetDirectSubordinates().Concat(holder.StaffPosition.GetDirectSupervisors())));

    // Units related to the holder.

    public static Query OrgUnitIsOrgUnitOf(this Query.QueryableDocument doc, Appointment holder) =>
        IdIn(doc, [holder.OrgUnit.Id]);

    public static Query OrgUnitIsChildOrgUnitOf(this Query.QueryableDocument doc, Appointment holder) =>
        IdIn(doc, holder.OrgUnit.ChildOrgUnits.Select(x => x.Id));

    public static Query OrgUnitIsDescendantOrgUnitOf(this Query.QueryableDocument doc, Appointment holder) =>
        IdIn(doc, holder.OrgUnit.GetAllChildOrgUnits().Select(x => x.Id));

    public static Query OrgUnitIsHiLevelOrgUnitOf(this Query.QueryableDocument doc, Appointment holder) =>
        IdIn(doc, [holder.OrgUnit.GetHiLevelOrgUnit().Id]);

    public static Query OrgUnitIsDescendantOfHiLevelOrgUnitOf(this Query.QueryableDocument doc, Appointment holder) =>
        IdIn(doc, holder.OrgUnit.GetHiLevelOrgUnit().GetAllChildOrgUnits().Select(x => x.Id));

    /// <summary>Units the holder's position leads directly, and every unit below them.</summary>
    public static Query OrgUnitIsSubordinateOf(this Query.QueryableDocument doc, Appointment holder) =>
        IdIn(doc, holder.StaffPosition.GetDirectOrgUnitSubordinates()
            .SelectMany(x => new[] { x }.Concat(x.GetAllChildOrgUnits()))
            .Select(x => x.Id));

    /// <summary>Units whose chiefs are above the holder.</summary>
    public static Query OrgUnitIsSupervisorOf(this Query.QueryableDocument doc, Appointment holder) =>
        IdIn(doc, holder.StaffPosition.GetSupervisors().Where(x => x.IsChief).Select(x => x.OrgUnit.Id));

    // People related to the holder, through their main appointments.

    public static Query PersonMainAppointmentIsSubordinateOf(this Query.QueryableDocument doc, Appointment holder) =>
        IdIn(doc, MainHolders(Occupied(Subordinates(holder))));

    public static Query PersonMainAppointmentIsSupervisorOf(this Query.QueryableDocument doc, Appointment holder) =>
        IdIn(doc, MainHolders(Occupied(holder.StaffPosition.GetSupervisors())));

    public static Query PersonMainAppointmentIsInOneOrgUnitWith(this Query.QueryableDocument doc, Appointment holder) =>
        IdIn(doc, MainHolders(Occupied(holder.OrgUnit.StaffPositions)));

    public static Query PersonMainAppointmentIsInOneHiLevelOrgUnitWith(this Query.QueryableDocument doc, Appointment holder) =>
        IdIn(doc, MainHolders(Occupied(HiLevelSubtree(holder).SelectMany(x => x.StaffPositions))));

    private static Query IsItem(Query.QueryableDocument doc, OrgStructureItem item) =>
        doc[T.Item].HasTokenWithId(SearchEngine.GenerateValueId(item));

    private static Query MeetsTerm(Query.QueryableDocument doc, string term, params string[] tokens)
    {
        var words = (term ?? string.Empty).Split(' ', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        if (words.Length == 0)
            return doc.Any;

        return new GroupQuery(GroupOperator.And, words.Select(word =>
            (Query)new GroupQuery(GroupOperator.Or, tokens.Select(token => doc[token].ContainsText(word)))));
    }

    /// <summary>The document is one of the objects with the ids; with no ids, no document is.</summary>
    private static Query IdIn(Query.QueryableDocument doc, IEnumerable<Guid> ids)
    {
        var queries = ids.Distinct().Select(id => doc[T.Id].HasTokenWithId(SearchEngine.GenerateValueId(id))).ToList();
        return queries.Count == 0 ? !doc.Any : new GroupQuery(GroupOperator.Or, queries);
    }

    private static Query IdIn(Query.QueryableDocument doc, IEnumerable<Appointment> appointments) =>
        IdIn(doc, appointments.Select(x => x.Id));

    /// <summary>The current appointments to the positions (vacant ones and nulls skipped).</summary>
    private static IEnumerable<Appointment> Occupied(IEnumerable<StaffPosition> positions) =>
        positions.Where(x => x != null).Select(x => x.Appointment).Where(x => x != null);

    private static IEnumerable<StaffPosition> Subordinates(Appointment holder) =>
        holder.Organization.StaffPositions.Where(x => x.GetSupervisors().Contains(holder.StaffPosition));

    private static IEnumerable<OrgUnit> HiLevelSubtree(Appointment holder)
    {
        var hiLevel = holder.OrgUnit.GetHiLevelOrgUnit();
        return new[] { hiLevel }.Concat(hiLevel.GetAllChildOrgUnits());
    }

    /// <summary>The people whose main appointment is one of these.</summary>
    private static IEnumerable<Guid> MainHolders(IEnumerable<Appointment> appointments) =>
        appointments.Where(x => x.Person.MainAppointment == x).Select(x => x.Person.Id);
}
