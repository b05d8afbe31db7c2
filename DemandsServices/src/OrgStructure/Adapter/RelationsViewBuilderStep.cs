/*
 * Copies the relation types into the view, then converts each relation according to the runtime
 * kinds of its principal and dependent. Relations with no form in the view are logged at debug
 * level, and the rest are added in one AddRelations call, which indexes them by principal,
 * dependent and type.
 */
using Demands.Core.Model.Organization;
using Demands.Core.Model.Organization.OrgGroups;
using Microsoft.Extensions.Logging;
using M = OrgStructure.Model;

namespace Demands.Services.OrgStructure.Adapter;

/// <summary>
/// Makes the relation types and the relations of the view. A relation becomes the domain relation
/// for the kinds of its two ends (coordinator and assistance relations keep their extra rights);
/// relations between objects the view has no form for, or whose ends are not in the view, are
/// left out.
/// </summary>
public class RelationsViewBuilderStep : DemandsOrganizationViewBuilderStep
{
    private readonly ILogger<RelationsViewBuilderStep> _logger;

    public RelationsViewBuilderStep(ILogger<RelationsViewBuilderStep> logger)
    {
        _logger = logger;
    }

    /// <summary>
    /// A relation can end on an appointment, a procuration or a group, so those must be in the view
    /// first.
    /// </summary>
    protected override IReadOnlyCollection<Type> DependsOn =>
        [typeof(AppointmentsViewBuilderStep), typeof(ProcurationsViewBuilderStep), typeof(OrgGroupsViewBuilderStep)];

    public override Task Execute(DemandsOrganizationViewBuilderContext context)
    {
        var view = context.View;

        // AddRelationType uses TryAdd, so when two types share an id the first one is kept.
        foreach (var type in context.Organization.RelationTypes)
            view.AddRelationType(new OrgRelationType(type.Id, type.Name, type.Description));

        var relations = new List<IOrgRelation>();
        foreach (var source in context.Organization.Relations)
        {
            var relation = Convert(source, view);
            if (relation == null)
                _logger.LogDebug("Relation {Relation} ({Id}) has no form in the Demands view", source, source.Id);
            else
                relations.Add(relation);
        }

        view.AddRelations(relations);

        return Task.CompletedTask;
    }

    private static IOrgRelation Convert(M.Relation source, DemandsOrganizationView view)
    {
        // A relation whose type id is not among the view's types gets no form.
        var type = view.RelationTypes.GetValueOrDefault(source.Type.Id);
        if (type == null)
            return null;

        // The tuple is matched on runtime types from the top down, and the first matching case
        // wins; pairs not listed, such as an org unit to a person, fall to default and return
        // null.
        switch (source.Principal, source.Dependent)
        {
            case (M.Person person, M.OrgUnit unit):
            {
                var employee = view.Employees.GetValueOrDefault(person.Id);
                var orgUnit = view.OrgUnits.GetValueOrDefault(unit.Id);
                if (employee == null || orgUnit == null)
                    return null;

                // A coordinator subclass keeps its two sign and outgoing-document flags. A plain
                // relation of the coordinator type id becomes a CoordinatorRelation with default
                // flags. Any other type becomes a plain EmployeeOrgUnitRelation.
                EmployeeOrgUnitRelation relation = source is OrgStructureCoordinatorRelation coordinator
                    ? new CoordinatorRelation
                    {
                        AllowSignDocument = coordinator.AllowSignDocument,
                        AllowWorkWithOutgoingDocument = coordinator.AllowWorkWithOutgoingDocument
                    }
                    : type.Id == OrgRelationType.CoordinatorEmployeeAndOrgUnitId
                        ? new CoordinatorRelation()
                        : new EmployeeOrgUnitRelation();
                relation.Id = source.Id;
                relation.Type = type;
                relation.Employee = employee;
                relation.OrgUnit = orgUnit;
                relation.EmployeeAppointmentInOrgUnit = employee.GetAppointmentInOrgUnit(orgUnit);
                return relation;
            }
            case (M.Person person, M.Appointment dependent):
            {
                var employee = view.Employees.GetValueOrDefault(person.Id);
                var appointment = view.Appointments.GetValueOrDefault(dependent.Id);
                if (employee == null || appointment == null)
                    return null;

                // Either the subclass or the assistant type id makes an AssistanceRelation;
                // without the subclass, CanAccessSecurityClassificationDocuments is false.
                if (source is OrgStructureAssistanceRelation || type.Id == OrgRelationType.AssistantEmployeeAndAppointmentId)
                {
                    return new AssistanceRelation
                    {
                        Id = source.Id,
                        Type = type,
                        Assistant = employee,
                        Appointment = appointment,
                        CanAccessSecurityClassificationDocuments =
                            (source as OrgStructureAssistanceRelation)?.CanAccessSecurityClassificationDocuments ?? false
                    };
                }

                // Any other person-to-appointment type becomes a generic relation.
                return Create(source, type, employee, appointment);
            }
            case (M.Person person, M.Procuration dependent):
                // Create returns null when either end is missing from the view, for example a
                // procuration the view does not hold.
                return Create(source, type, view.Employees.GetValueOrDefault(person.Id), view.ProcurationById.GetValueOrDefault(dependent.Id));
            case (M.Person person, M.OrgGroups.OrgGroup dependent):
                return Create(source, type, view.Employees.GetValueOrDefault(person.Id), view.OrgGroups.GetValueOrDefault(dependent.Id));
            case (M.Person person, M.Person dependent):
                return Create(source, type, view.Employees.GetValueOrDefault(person.Id), view.Employees.GetValueOrDefault(dependent.Id));
            case (M.Appointment principal, M.Appointment dependent):
                return Create(source, type, view.Appointments.GetValueOrDefault(principal.Id), view.Appointments.GetValueOrDefault(dependent.Id));
            case (M.Appointment principal, M.OrgUnit dependent):
                return Create(source, type, view.Appointments.GetValueOrDefault(principal.Id), view.OrgUnits.GetValueOrDefault(dependent.Id));
            case (M.OrgUnit principal, M.OrgUnit dependent):
                return Create(source, type, view.OrgUnits.GetValueOrDefault(principal.Id), view.OrgUnits.GetValueOrDefault(dependent.Id));
            default:
                return null;
        }
    }

    /// <summary>
    /// This null check is the single place where a relation with a missing end is turned into "no
    /// form" for all generic cases.
    /// </summary>
    private static OrgRelation<TPrinciple, TDependent> Create<TPrinciple, TDependent>(
        M.Relation source, OrgRelationType type, TPrinciple principle, TDependent dependent)
        where TPrinciple : class
        where TDependent : class
        => principle == null || dependent == null
            ? null
            : new OrgRelation<TPrinciple, TDependent> { Id = source.Id, Type = type, Principle = principle, Dependent = dependent };
}
