/*
 * Runs term searches over the organization structure's search index and returns domain
 * appointments, org units, employees or mixed entity lists. Each public overload that takes an
 * optional viewer resolves one: the given viewer, else the current user's operation-profile
 * appointment, else the main appointment of the aggregated profile. It maps that viewer into the
 * org-structure model with FindAppointment and passes it to the overload that builds the query.
 * Each query combines a document-kind filter, a term match and a clause chosen by the viewer's
 * role, checked as top manager, then chief, then anyone else. Ranked hits are mapped back to
 * domain objects by document id through the demands view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Demands.Core.Model.Organization;
using Demands.Services.Public;
using OrgStructure;
using OrgStructure.Model;
using OrgStructure.Search;
using Cyriren.SearchEngine;
using Appointment = Demands.Core.Model.Organization.Appointment;
using OrgUnit = Demands.Core.Model.Organization.OrgUnit;
using Employee = Demands.Core.Model.Organization.Employee;
using Entity = Demands.Core.Model.Entity;
using Model = OrgStructure.Model;
using OrgUnitLevel = OrgStructure.Model.OrgUnitLevel;

namespace Demands.Services.OrgStructure;

public partial class OrgStructureSearchService : BaseService, IOrgStructureSearchService
{
    /// <summary>
    /// Read on every access rather than held in a field, so one search calls
    /// OrganizationStructureOrganization.Get several times: for the viewer lookup, the view and the
    /// search index.
    /// </summary>
    private Organization Org => OrgStructureOrganization.Get();

    public async Task<List<Appointment>> SearchAppointments(string term, Appointment? viewer = null)
    {
        // The explicit viewer wins; otherwise an operation profile takes priority over the
        // aggregated main profile. The domain appointment's Id is then used to find the matching
        // model appointment.
        var employee = viewer ?? (User.HasOperationProfile ? User.Profile.Appointment : User.AggregatedProfile.MainProfile.Appointment);
        return await SearchActiveAppointments(term, Org.FindAppointment(employee.Id));
    }

    /// <summary>
    /// Only the term and the appointment filter limit the result set. The viewer clause is OR'ed
    /// with doc.Any, and doc.Any matches every document, so appointments outside the viewer's
    /// circle are not excluded.
    /// </summary>
    public async Task<List<Appointment>> SearchActiveAppointments(string term, Model.Appointment holder)
    {
        var query = Query.Build(doc =>
            doc.IsAppointment() &
            doc.AppointmentMeetsTerm(term) &
            (GetAppointmentsQuery(holder) | doc.Any));

        // The demands view converts index document ids back into domain objects, so the index and
        // the view must share ids.
        var view = OrgStructureToDomainAdapter.GetDemandsView(Org);

        // Asks for hits starting at position 0 with int.MaxValue as the limit, so every match
        // comes back. The ranked order is kept in the returned list.
        return (await Org.GetSearchView().Index.GetSearchContext().RankedSearchDocuments(query, 0, int.MaxValue))
            .Select(x => view.Appointments[x.DocumentId]).ToList();
    }

    /// <summary>
    /// Uses the same viewer resolution as SearchAppointments, then hands the model appointment to
    /// the query-building overload below.
    /// </summary>
    public async Task<List<OrgUnit>> SearchOrgUnits(string term, Appointment? viewer = null)
    {
        var employee = viewer ?? (User.HasOperationProfile ? User.Profile.Appointment : User.AggregatedProfile.MainProfile.Appointment);
        return await SearchOrgUnits(term, Org.FindAppointment(employee.Id));
    }

    /// <summary>
    /// Built like SearchActiveAppointments but filtered to org-unit documents. Because doc.Any is
    /// OR'ed in, the role-specific org-unit clause does not drop any term matches.
    /// </summary>
    public async Task<List<OrgUnit>> SearchOrgUnits(string term, Model.Appointment holder)
    {
        var query = Query.Build(doc =>
            doc.IsOrgUnit() &
            doc.OrgUnitMeetsTerm(term) &
            (GetOrgUnitsQuery(holder) | doc.Any));

        var view = OrgStructureToDomainAdapter.GetDemandsView(Org);

        return (await Org.GetSearchView().Index.GetSearchContext().RankedSearchDocuments(query, 0, int.MaxValue))
            .Select(x => view.OrgUnits[x.DocumentId]).ToList();
    }

    /// <summary>
    /// Resolves the viewer the same way, then returns appointments and org units together in one
    /// ranked list.
    /// </summary>
    public async Task<List<Entity>> SearchOrgUnitsOrAppointments(string term, Appointment? viewer = null)
    {
        var employee = viewer ?? (User.HasOperationProfile ? User.Profile.Appointment : User.AggregatedProfile.MainProfile.Appointment);
        return await SearchOrgUnitsOrAppointments(term, Org.FindAppointment(employee.Id));
    }

    /// <summary>
    /// Resolves the viewer the same way, then returns employees and org units together in one
    /// ranked list.
    /// </summary>
    public async Task<List<Entity>> SearchOrgUnitsOrEmployees(string term, Appointment? viewer = null)
    {
        var employee = viewer ?? (User.HasOperationProfile ? User.Profile.Appointment : User.AggregatedProfile.MainProfile.Appointment);
        return await SearchOrgUnitsOrEmployees(term, Org.FindAppointment(employee.Id));
    }

    /// <summary>
    /// The OrgStructureItem field tells the document kinds apart: the switch below maps 0 to an
    /// appointment and 1 to an org unit. ValueInRange(0, 1) therefore keeps only those two kinds.
    /// </summary>
    public async Task<List<Entity>> SearchOrgUnitsOrAppointments(string term, Model.Appointment holder)
    {
        // A document qualifies if it matches the term either as an appointment or as an org unit.
        // The viewer clause is again widened by doc.Any.
        var query = Query.Build(doc =>
            doc[nameof(OrgStructureItem)].ValueInRange(0, 1) &
            (doc.AppointmentMeetsTerm(term) | doc.OrgUnitMeetsTerm(term)) &
            (GetOrgUnitOrAppointmentsQuery(holder) | doc.Any));

        var view = OrgStructureToDomainAdapter.GetDemandsView(Org);

        // Passing nameof(OrgStructureItem) asks for that field to be returned with each hit so
        // GetSingleToken can read it. Any other kind value throws ArgumentOutOfRangeException,
        // with the document id as the parameter name.
        return (await Org.GetSearchView().Index.GetSearchContext().RankedSearchDocuments(query, 0, int.MaxValue, nameof(OrgStructureItem)))
            .Select(x => x.GetSingleToken(nameof(OrgStructureItem)).NumberValue switch
            {
                0 => (Entity)view.Appointments[x.DocumentId],
                1 => (Entity)view.OrgUnits[x.DocumentId],
                _ => throw new ArgumentOutOfRangeException(x.DocumentId.ToString()),
            }).ToList();
    }


    /// <summary>
    /// Uses OrgStructureItem values 1 and 2, so appointments (0) are left out. Employees are
    /// matched through the person term clause.
    /// </summary>
    public async Task<List<Entity>> SearchOrgUnitsOrEmployees(string term, Model.Appointment holder)
    {
        // Either a person match or an org-unit match on the term qualifies a document, and the
        // viewer clause does not narrow the set.
        var query = Query.Build(doc =>
            doc[nameof(OrgStructureItem)].ValueInRange(1, 2) &
            (doc.PersonMeetsTerm(term) | doc.OrgUnitMeetsTerm(term)) &
            (GetOrgUnitOrEmployeesQuery(holder) | doc.Any));

        var view = OrgStructureToDomainAdapter.GetDemandsView(Org);

        // Kind 1 maps to an org unit and kind 2 to an employee; any other value, including 0,
        // throws.
        return (await Org.GetSearchView().Index.GetSearchContext().RankedSearchDocuments(query, 0, int.MaxValue, nameof(OrgStructureItem)))
            .Select(x => x.GetSingleToken(nameof(OrgStructureItem)).NumberValue switch
            {
                1 => (Entity)view.OrgUnits[x.DocumentId],
                2 => (Entity)view.Employees[x.DocumentId],
                _ => throw new ArgumentOutOfRangeException(x.DocumentId.ToString()),
            }).ToList();
    }

    public async Task<List<Employee>> SearchEmployees(string term, Appointment? viewer = null)
    {
        // When neither a viewer nor a User exists, holder is null and the search runs with no
        // viewer clause. Otherwise the viewer is resolved as in the other overloads. Example:
        // viewer null with a User present uses that user's profile appointment.
        var holder = viewer == null && User == null ? null : Org.FindAppointment((viewer ?? (User.HasOperationProfile ? User.Profile.Appointment : User.AggregatedProfile.MainProfile.Appointment)).Id);
        return await SearchEmployees(term, holder);
    }

    /// <summary>
    /// A null holder is allowed here, unlike the other query-building overloads, which pass their
    /// holder straight to the role dispatchers.
    /// </summary>
    public async Task<List<Employee>> SearchEmployees(string term, Model.Appointment? holder)
    {
        // The cast to object makes the null check a reference comparison, bypassing any ==
        // overload on the model Appointment. With no holder the third clause is just doc.Any.
        var query = Query.Build(doc =>
            doc.IsPerson() &
            doc.PersonMeetsTerm(term) &
            ((object?)holder != null ? GetPeopleQuery(holder) | doc.Any : doc.Any));

        var view = OrgStructureToDomainAdapter.GetDemandsView(Org);

        return (await Org.GetSearchView().Index.GetSearchContext().RankedSearchDocuments(query, 0, int.MaxValue))
            .Select(x => view.Employees[x.DocumentId]).ToList();
    }

    /// <summary>
    /// IsTopManager is tested before IsChief, so an appointment that passes both gets the
    /// top-manager query. Changing the order changes which clause set is used.
    /// </summary>
    private Query GetAppointmentsQuery(Model.Appointment appointment)
    {
        if (appointment.IsTopManager()) return GetAppointmentsQueryForTopManager(appointment);

        if (appointment.IsChief()) return GetAppointmentsQueryForBoss(appointment);

        return GetAppointmentsQueryForManagerOrEmployee(appointment);
    }

    /// <summary>
    /// Covers the chief's own unit managers and supervisors, chiefs of child and descendant units,
    /// colleagues in the same unit and subordinates.
    /// </summary>
    private Query GetAppointmentsQueryForBoss(Model.Appointment appointment)
    {
        return Query.Build(doc =>
            doc.AppointmentIsOrgUnitManagerOf(appointment) |
            doc.AppointmentIsChildOrgUnitChiefOf(appointment) |
            doc.AppointmentIsSupervisorOf(appointment) |
            doc.AppointmentIsDescendantOrgUnitChiefOf(appointment) |
            doc.AppointmentIsInOneOrgUnitWith(appointment) |
            doc.AppointmentIsSubordinateOf(appointment));
    }

    /// <summary>
    /// In C#, &amp; binds tighter than |, so each "SubordinateOf &amp; OrgUnitChief(level)" pair is
    /// one conjunct, OR'ed with the other clauses.
    /// </summary>
    private Query GetAppointmentsQueryForTopManager(Model.Appointment appointment)
    {
        return Query.Build(doc =>
            doc.AppointmentIsTopManagerSubordinateOf(appointment) |
            doc.AppointmentIsSubordinateOf(appointment) & doc.AppointmentIsOrgUnitChief(OrgUnitLevel.GroupLevel) |
            doc.AppointmentIsSupervisorOf(appointment) |
            doc.AppointmentIsTopManager() |
            doc.AppointmentIsSubordinateOf(appointment) & doc.AppointmentIsOrgUnitChief(OrgUnitLevel.HighLevel) |
            doc.AppointmentIsSubordinateOf(appointment));
    }

    /// <summary>
    /// For everyone who is neither a top manager nor a chief, the clause reaches chiefs and
    /// managers of the viewer's unit and its high-level unit, colleagues in either, and direct
    /// subordinates or supervisors.
    /// </summary>
    private Query GetAppointmentsQueryForManagerOrEmployee(Model.Appointment appointment)
    {
        return Query.Build(doc =>
            doc.AppointmentIsOrgUnitChiefOf(appointment) |
            doc.AppointmentIsOrgUnitManagerOf(appointment) |
            doc.AppointmentIsHiLevelOrgUnitChiefOf(appointment) |
            doc.AppointmentIsHiLevelOrgUnitManagerOf(appointment) |
            doc.AppointmentIsInOneOrgUnitWith(appointment) |
            doc.AppointmentIsInOneHiLevelOrgUnitWith(appointment) |
            doc.AppointmentIsSubordinateOrSupervisorOf(appointment));
    }

    /// <summary>
    /// Uses the same role order as GetAppointmentsQuery; the variants below pair each appointment
    /// relation with its org-unit counterpart.
    /// </summary>
    private Query GetOrgUnitOrAppointmentsQuery(Model.Appointment appointment)
    {
        if (appointment.IsTopManager()) return GetOrgUnitOrAppointmentsQueryForTopManager(appointment);

        if (appointment.IsChief()) return GetOrgUnitOrAppointmentsQueryForBoss(appointment);

        return GetOrgUnitOrAppointmentsQueryForManagerOrEmployee(appointment);
    }

    /// <summary>
    /// Uses the same role order; the variants match people through their main appointment and match
    /// org units as well.
    /// </summary>
    private Query GetOrgUnitOrEmployeesQuery(Model.Appointment appointment)
    {
        if (appointment.IsTopManager()) return GetOrgUnitOrEmployeesQueryForTopManager(appointment);

        if (appointment.IsChief()) return GetOrgUnitOrEmployeesQueryForBoss(appointment);

        return GetOrgUnitOrEmployeesQueryForManagerOrEmployee(appointment);
    }

    /// <summary>
    /// Combines the chief's appointment relations with the chief's own org unit, its child and
    /// descendant units, and units subordinate to the chief.
    /// </summary>
    private Query GetOrgUnitOrAppointmentsQueryForBoss(Model.Appointment appointment)
    {
        return Query.Build(doc =>
            doc.AppointmentIsOrgUnitManagerOf(appointment) |
            doc.OrgUnitIsOrgUnitOf(appointment) |
            doc.AppointmentIsChildOrgUnitChiefOf(appointment) |
            doc.OrgUnitIsChildOrgUnitOf(appointment) |
            doc.AppointmentIsSupervisorOf(appointment) |
            doc.AppointmentIsDescendantOrgUnitChiefOf(appointment) |
            doc.OrgUnitIsDescendantOrgUnitOf(appointment) |
            doc.AppointmentIsInOneOrgUnitWith(appointment) |
            doc.AppointmentIsSubordinateOf(appointment) |
            doc.OrgUnitIsSubordinateOf(appointment));
    }

    /// <summary>
    /// Mirrors the top-manager appointment clauses and adds subordinate org units at group level,
    /// at high level and at any level. Precedence again groups each &amp; pair.
    /// </summary>
    private Query GetOrgUnitOrAppointmentsQueryForTopManager(Model.Appointment appointment)
    {
        return Query.Build(doc =>
            doc.AppointmentIsTopManagerSubordinateOf(appointment) |
            doc.AppointmentIsSubordinateOf(appointment) & doc.AppointmentIsOrgUnitChief(OrgUnitLevel.GroupLevel) |
            doc.AppointmentIsSupervisorOf(appointment) |
            doc.OrgUnitIsSubordinateOf(appointment) & doc.OrgUnitHasLevel(OrgUnitLevel.GroupLevel) |
            doc.AppointmentIsTopManager() |
            doc.AppointmentIsSubordinateOf(appointment) & doc.AppointmentIsOrgUnitChief(OrgUnitLevel.HighLevel) |
            doc.OrgUnitIsSubordinateOf(appointment) & doc.OrgUnitHasLevel(OrgUnitLevel.HighLevel) |
            doc.AppointmentIsSubordinateOf(appointment) |
            doc.OrgUnitIsSubordinateOf(appointment));
    }

    /// <summary>
    /// The parentheses around the last two org-unit clauses do not change meaning, since the whole
    /// expression is an OR.
    /// </summary>
    private Query GetOrgUnitOrAppointmentsQueryForManagerOrEmployee(Model.Appointment appointment)
    {
        return Query.Build(doc =>
            doc.AppointmentIsOrgUnitChiefOf(appointment) |
            doc.AppointmentIsOrgUnitManagerOf(appointment) |
            doc.OrgUnitIsOrgUnitOf(appointment) |
            doc.AppointmentIsHiLevelOrgUnitChiefOf(appointment) |
            doc.AppointmentIsHiLevelOrgUnitManagerOf(appointment) |
            doc.OrgUnitIsHiLevelOrgUnitOf(appointment) |
            doc.AppointmentIsInOneOrgUnitWith(appointment) |
            doc.AppointmentIsInOneHiLevelOrgUnitWith(appointment) |
            doc.OrgUnitIsDescendantOfHiLevelOrgUnitOf(appointment) |
            doc.AppointmentIsSubordinateOrSupervisorOf(appointment) |
            (doc.OrgUnitIsSubordinateOf(appointment) |
             doc.OrgUnitIsSupervisorOf(appointment)));
    }

    /// <summary>
    /// Dispatches by the same top-manager, then chief, then default order as the other role
    /// dispatchers.
    /// </summary>
    private Query GetOrgUnitsQuery(Model.Appointment appointment)
    {
        if (appointment.IsTopManager()) return GetOrgUnitsQueryForTopManager(appointment);

        if (appointment.IsChief()) return GetOrgUnitsQueryForBoss(appointment);

        return GetOrgUnitsQueryForManagerOrEmployee(appointment);
    }

    /// <summary>
    /// A chief's unit scope: its own unit, its child and descendant units, and units subordinate to
    /// it.
    /// </summary>
    private Query GetOrgUnitsQueryForBoss(Model.Appointment appointment)
    {
        return Query.Build(doc => 
            doc.OrgUnitIsOrgUnitOf(appointment) | 
            doc.OrgUnitIsChildOrgUnitOf(appointment) |
            doc.OrgUnitIsDescendantOrgUnitOf(appointment) |
            doc.OrgUnitIsSubordinateOf(appointment));
    }

    /// <summary>
    /// Each conjunct restricts subordinate units to one level, while the last clause accepts
    /// subordinate units of any level.
    /// </summary>
    private Query GetOrgUnitsQueryForTopManager(Model.Appointment appointment)
    {
        return Query.Build(doc =>
            doc.OrgUnitIsSubordinateOf(appointment) & doc.OrgUnitHasLevel(OrgUnitLevel.GroupLevel) |
            doc.OrgUnitIsSubordinateOf(appointment) & doc.OrgUnitHasLevel(OrgUnitLevel.HighLevel) |
            doc.OrgUnitIsSubordinateOf(appointment));
    }

    /// <summary>
    /// Reaches the viewer's unit, its high-level unit and that unit's descendants, plus units
    /// subordinate to or supervising the viewer.
    /// </summary>
    private Query GetOrgUnitsQueryForManagerOrEmployee(Model.Appointment appointment)
    {
        return Query.Build(doc => 
            doc.OrgUnitIsOrgUnitOf(appointment) | 
            doc.OrgUnitIsHiLevelOrgUnitOf(appointment) |
            doc.OrgUnitIsDescendantOfHiLevelOrgUnitOf(appointment) |
            (doc.OrgUnitIsSubordinateOf(appointment) |
             doc.OrgUnitIsSupervisorOf(appointment)));
    }

    /// <summary>
    /// Relates each person through that person's main appointment: subordinate, supervisor, same
    /// org unit or same high-level org unit as the viewer.
    /// </summary>
    private Query GetPeopleQuery(Model.Appointment appointment)
    {
        return Query.Build(doc =>
            doc.PersonMainAppointmentIsSubordinateOf(appointment) |
            doc.PersonMainAppointmentIsSupervisorOf(appointment) |
            doc.PersonMainAppointmentIsInOneOrgUnitWith(appointment) |
            doc.PersonMainAppointmentIsInOneHiLevelOrgUnitWith(appointment));
    }

    /// <summary>
    /// The person clauses match GetPeopleQuery; the org-unit clauses match
    /// GetOrgUnitsQueryForTopManager.
    /// </summary>
    private Query GetOrgUnitOrEmployeesQueryForTopManager(Model.Appointment appointment)
    {
        return Query.Build(doc =>
            doc.PersonMainAppointmentIsSubordinateOf(appointment) |
            doc.PersonMainAppointmentIsSupervisorOf(appointment) |
            doc.PersonMainAppointmentIsInOneOrgUnitWith(appointment) |
            doc.PersonMainAppointmentIsInOneHiLevelOrgUnitWith(appointment) |
            doc.OrgUnitIsSubordinateOf(appointment) & doc.OrgUnitHasLevel(OrgUnitLevel.GroupLevel) |
            doc.OrgUnitIsSubordinateOf(appointment) & doc.OrgUnitHasLevel(OrgUnitLevel.HighLevel) |
            doc.OrgUnitIsSubordinateOf(appointment));
    }

    /// <summary>
    /// The person clauses match GetPeopleQuery; the org-unit clauses match GetOrgUnitsQueryForBoss.
    /// </summary>
    private Query GetOrgUnitOrEmployeesQueryForBoss(Model.Appointment appointment)
    {
        return Query.Build(doc =>
            doc.PersonMainAppointmentIsSubordinateOf(appointment) |
            doc.PersonMainAppointmentIsSupervisorOf(appointment) |
            doc.PersonMainAppointmentIsInOneOrgUnitWith(appointment) |
            doc.PersonMainAppointmentIsInOneHiLevelOrgUnitWith(appointment) |
            doc.OrgUnitIsOrgUnitOf(appointment) |
            doc.OrgUnitIsChildOrgUnitOf(appointment) |
            doc.OrgUnitIsDescendantOrgUnitOf(appointment) |
            doc.OrgUnitIsSubordinateOf(appointment));
    }

    /// <summary>
    /// The person clauses match GetPeopleQuery; the org-unit clauses match
    /// GetOrgUnitsQueryForManagerOrEmployee.
    /// </summary>
    private Query GetOrgUnitOrEmployeesQueryForManagerOrEmployee(Model.Appointment appointment)
    {
        return Query.Build(doc =>
            doc.PersonMainAppointmentIsSubordinateOf(appointment) |
            doc.PersonMainAppointmentIsSupervisorOf(appointment) |
            doc.PersonMainAppointmentIsInOneOrgUnitWith(appointment) |
            doc.PersonMainAppointmentIsInOneHiLevelOrgUnitWith(appointment) |
            doc.OrgUnitIsOrgUnitOf(appointment) |
            doc.OrgUnitIsHiLevelOrgUnitOf(appointment) |
            doc.OrgUnitIsDescendantOfHiLevelOrgUnitOf(appointment) |
            (doc.OrgUnitIsSubordinateOf(appointment) |
             doc.OrgUnitIsSupervisorOf(appointment)));
    }
}
