/*
 * Answers relation queries from a domain-side view of the current organization structure, and
 * writes relation changes to both the structure and that view. Each query fetches the organization
 * and gets its view from the adapter. It then looks up relations by an id in one of the view's
 * maps (dependent id, principal id or type id) and keeps one relation kind with OfType; a missing
 * key gives an empty sequence. Updates convert domain relations to structure relations, store them
 * on the organization, then apply the same change to the view. New relation types are created in
 * the structure and then added to the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Organization.OrgGroups;
using OrgStructure;
using OrgStructure.Model;
using OrgGroup = Demands.Core.Model.Organization.OrgGroups.OrgGroup;
using Solo.Toolbox.Extensions;
using NotSupportedException = System.NotSupportedException;
using OrgAppointment = Demands.Core.Model.Organization.Appointment;
using OrgOrg = OrgStructure.Model.Organization;
using OrgProcuration = Demands.Core.Model.Organization.Procuration;
using OrgUnit = Demands.Core.Model.Organization.OrgUnit;
using Employee = Demands.Core.Model.Organization.Employee;
using OrgAdapters = Demands.Services.OrgStructure.OrgStructureToDomainAdapter;

namespace Demands.Services.OrgStructure;

public partial class OrgRelationService : BaseService, IOrgRelationService
{
    /// <summary>
    /// Reads the type straight through the view's indexer, with none of the empty fallback the
    /// relation queries below use.
    /// </summary>
    public OrgRelationType GetType(Guid typeId)
    {
        OrgOrg organization = OrgStructureOrganization.Get();
        return OrgAdapters.GetDemandsView(organization).RelationTypes[typeId];
    }

    public IEnumerable<EmployeeOrgUnitRelation> GetEmployeeOrgUnitRelations(OrgUnit orgUnit)
    {
        // The dependent-id map holds every relation kind whose dependent has this id, so one
        // unit's entry can mix employee, appointment and unit relations. OfType keeps only the
        // employee-to-unit ones, and since it is deferred the filtering runs when the caller
        // enumerates.
        IReadOnlyCollection<IOrgRelation> relations = OrgAdapters
            .GetDemandsView(OrgStructureOrganization.Get())
            .DependentIdsRelationsMap.GetOrDefault(orgUnit.Id);
        return relations == null ? Array.Empty<EmployeeOrgUnitRelation>() : relations.OfType<EmployeeOrgUnitRelation>();
    }

    public IEnumerable<EmployeeOrgUnitRelation> GetEmployeeOrgUnitRelations(Employee employee)
    {
        // An employee is the principal of an employee-to-unit relation (see its conversion below),
        // so the employee side is found in the principal-id map.
        IReadOnlyCollection<IOrgRelation> relations = OrgAdapters
            .GetDemandsView(OrgStructureOrganization.Get())
            .PrincipalIdsRelationsMap.GetOrDefault(employee.Id);
        return relations == null ? Array.Empty<EmployeeOrgUnitRelation>() : relations.OfType<EmployeeOrgUnitRelation>();
    }

    public IEnumerable<OrgRelation<Employee, OrgGroup>> GetEmployeeOrgGroupRelations(Employee employee)
    {
        // Same principal-id lookup as above, but keeps only relations to groups, so an employee
        // with unit relations only gets an empty sequence here.
        IReadOnlyCollection<IOrgRelation> relations = OrgAdapters
            .GetDemandsView(OrgStructureOrganization.Get())
            .PrincipalIdsRelationsMap.GetOrDefault(employee.Id);
        return relations == null
            ? Array.Empty<OrgRelation<Employee, OrgGroup>>()
            : relations.OfType<OrgRelation<Employee, OrgGroup>>();
    }

    public IEnumerable<OrgRelation<Employee, OrgAppointment>>
        GetEmployeeAppointmentRelations(OrgAppointment appointment)
    {
        // The appointment is the dependent side of these relations, hence the dependent-id map.
        IReadOnlyCollection<IOrgRelation> relations = OrgAdapters
            .GetDemandsView(OrgStructureOrganization.Get())
            .DependentIdsRelationsMap.GetOrDefault(appointment.Id);
        return relations == null
            ? Array.Empty<OrgRelation<Employee, OrgAppointment>>()
            : relations.OfType<OrgRelation<Employee, OrgAppointment>>();
    }

    public IEnumerable<OrgRelation<Employee, OrgAppointment>> GetEmployeeAppointmentRelations(Employee employee)
    {
        IReadOnlyCollection<IOrgRelation> relations = OrgAdapters
            .GetDemandsView(OrgStructureOrganization.Get())
            .PrincipalIdsRelationsMap.GetOrDefault(employee.Id);
        return relations == null
            ? Array.Empty<OrgRelation<Employee, OrgAppointment>>()
            : relations.OfType<OrgRelation<Employee, OrgAppointment>>();
    }

    /// <summary>
    /// Relations where the given employee is the dependent; the employee above each one is its
    /// Principle.
    /// </summary>
    public IEnumerable<OrgRelation<Employee, Employee>> GetPrincipalEmployeesRelations(Employee dependentEmployee)
    {
        IReadOnlyCollection<IOrgRelation> relations = OrgAdapters
            .GetDemandsView(OrgStructureOrganization.Get())
            .DependentIdsRelationsMap.GetOrDefault(dependentEmployee.Id);
        return relations == null
            ? Array.Empty<OrgRelation<Employee, Employee>>()
            : relations.OfType<OrgRelation<Employee, Employee>>();
    }

    public IEnumerable<OrgRelation<Employee, Employee>> GetDependentEmployeesRelations(Employee principalEmployee)
    {
        // The mirror of the previous query: the given employee is the principal, and each result's
        // Dependent is a subordinate.
        IReadOnlyCollection<IOrgRelation> relations = OrgAdapters
            .GetDemandsView(OrgStructureOrganization.Get())
            .PrincipalIdsRelationsMap.GetOrDefault(principalEmployee.Id);
        return relations == null
            ? Array.Empty<OrgRelation<Employee, Employee>>()
            : relations.OfType<OrgRelation<Employee, Employee>>();
    }

    public IEnumerable<OrgRelation<OrgAppointment, OrgAppointment>> GetPrincipalAppointmentsRelations(
        OrgAppointment dependentAppointment)
    {
        // Same dependent/principal split as the employee pair, applied to
        // appointment-to-appointment relations.
        IReadOnlyCollection<IOrgRelation> relations = OrgAdapters
            .GetDemandsView(OrgStructureOrganization.Get())
            .DependentIdsRelationsMap.GetOrDefault(dependentAppointment.Id);
        return relations == null
            ? Array.Empty<OrgRelation<OrgAppointment, OrgAppointment>>()
            : relations.OfType<OrgRelation<OrgAppointment, OrgAppointment>>();
    }

    public IEnumerable<OrgRelation<OrgAppointment, OrgAppointment>> GetDependentAppointmentsRelations(
        OrgAppointment principalAppointment)
    {
        IReadOnlyCollection<IOrgRelation> relations = OrgAdapters
            .GetDemandsView(OrgStructureOrganization.Get())
            .PrincipalIdsRelationsMap.GetOrDefault(principalAppointment.Id);
        return relations == null
            ? Array.Empty<OrgRelation<OrgAppointment, OrgAppointment>>()
            : relations.OfType<OrgRelation<OrgAppointment, OrgAppointment>>();
    }

    public IEnumerable<OrgRelation<OrgUnit, OrgUnit>> GetPrincipalOrgUnitsRelations(OrgUnit dependentOrgUnit)
    {
        // Relations where this unit is the dependent; each Principle is a unit above it.
        IReadOnlyCollection<IOrgRelation> relations = OrgAdapters
            .GetDemandsView(OrgStructureOrganization.Get())
            .DependentIdsRelationsMap.GetOrDefault(dependentOrgUnit.Id);
        return relations == null
            ? Array.Empty<OrgRelation<OrgUnit, OrgUnit>>()
            : relations.OfType<OrgRelation<OrgUnit, OrgUnit>>();
    }

    public IEnumerable<OrgRelation<OrgUnit, OrgUnit>> GetDependentOrgUnitsRelations(OrgUnit principalOrgUnit)
    {
        // The unit is the principal here, so the map returns the relations to units that depend on
        // it.
        IReadOnlyCollection<IOrgRelation> relations = OrgAdapters
            .GetDemandsView(OrgStructureOrganization.Get())
            .PrincipalIdsRelationsMap.GetOrDefault(principalOrgUnit.Id);
        return relations == null
            ? Array.Empty<OrgRelation<OrgUnit, OrgUnit>>()
            : relations.OfType<OrgRelation<OrgUnit, OrgUnit>>();
    }

    public IEnumerable<OrgRelation<OrgAppointment, OrgUnit>> GetAppointmentOrgUnitRelations(OrgUnit orgUnit)
    {
        // Appointment-to-unit relations have the unit as dependent, so a unit's entry yields the
        // appointments attached to it.
        IReadOnlyCollection<IOrgRelation> relations = OrgAdapters
            .GetDemandsView(OrgStructureOrganization.Get())
            .DependentIdsRelationsMap.GetOrDefault(orgUnit.Id);
        return relations == null
            ? Array.Empty<OrgRelation<OrgAppointment, OrgUnit>>()
            : relations.OfType<OrgRelation<OrgAppointment, OrgUnit>>();
    }

    public IEnumerable<OrgRelation<OrgAppointment, OrgUnit>> GetAppointmentOrgUnitRelations(
        OrgAppointment appointment)
    {
        // The same relation kind seen from the appointment, which is the principal side.
        IReadOnlyCollection<IOrgRelation> relations = OrgAdapters
            .GetDemandsView(OrgStructureOrganization.Get())
            .PrincipalIdsRelationsMap.GetOrDefault(appointment.Id);
        return relations == null
            ? Array.Empty<OrgRelation<OrgAppointment, OrgUnit>>()
            : relations.OfType<OrgRelation<OrgAppointment, OrgUnit>>();
    }

    public IEnumerable<IOrgRelation> GetByTypeId(Guid relationTypeId)
    {
        // The type-id map already groups relations by type, so no OfType filter is needed; an
        // unknown type id gives an empty array.
        IReadOnlyCollection<IOrgRelation> relations = OrgAdapters
            .GetDemandsView(OrgStructureOrganization.Get())
            .TypeIdsRelationsMap.GetOrDefault(relationTypeId);
        return relations ?? Array.Empty<IOrgRelation>();
    }

    public async Task UpdateRelations(
        IEnumerable<IOrgRelation> relationsToAdd,
        IEnumerable<IOrgRelation> relationsToRemove)
    {
        // Materialized once so that a lazy caller sequence is not evaluated twice and the
        // structure and the view receive the very same items.
        var toAdd = relationsToAdd.ToList();
        var toRemove = relationsToRemove.ToList();
        OrgOrg org = OrgStructureOrganization.Get();

        // ToArray forces every Convert to run before Update is called, so an unsupported relation
        // or an id the structure cannot resolve throws before anything is stored. Removals need
        // only ids.
        await org.Relations.Update(
            toAdd.Select(x => Convert(org, x)).ToArray(),
            toRemove.Select(x => x.Id).ToArray()
        );

        // Runs only after the awaited store update finishes; if that update throws, the view is
        // left as it was.
        OrgAdapters.GetDemandsView(org).UpdateRelations(toAdd, toRemove);
    }

    public bool TryAddRelationType(OrgRelationType orgRelationType)
    {
        OrgOrg org = OrgStructureOrganization.Get();
        // A duplicate id returns false and changes neither the structure nor the view.
        if (org.RelationTypes.Contains(orgRelationType.Id))
        {
            return false;
        }

        // Only id, name and description are carried over to the structure type.
        var structureType = new RelationType(orgRelationType.Id, orgRelationType.Name, orgRelationType.Description);
        org.RelationTypes.Create(structureType);
        // Added to the view after the structure has the type, so both sides list it once this
        // returns true.
        OrgAdapters.GetDemandsView(OrgStructureOrganization.Get()).AddRelationType(orgRelationType);
        return true;
    }

    /// <summary>
    /// Cases are tried top to bottom, so AssistanceRelation is checked before the generic
    /// appointment case and keeps its own conversion whenever it would match both. A relation
    /// matching none of the cases, such as the unit-to-unit and appointment relations the queries
    /// return, throws NotSupportedException and cannot be added through UpdateRelations.
    /// </summary>
    private Relation Convert(OrgOrg org, IOrgRelation relation) =>
        relation switch
        {
            AssistanceRelation assistanceRelation => Convert(org, assistanceRelation),
            OrgRelation<Employee, OrgAppointment> orgAppointmentRelation => Convert(org, orgAppointmentRelation),
            OrgRelation<Employee, OrgProcuration> orgProcurationRelation => Convert(org, orgProcurationRelation),
            OrgRelation<Employee, OrgGroup> orgGroupsRelation => Convert(org, orgGroupsRelation),
            OrgRelation<Employee, Employee> principalRelation => Convert(org, principalRelation),
            EmployeeOrgUnitRelation employeeOrgUnitRelation => Convert(org, employeeOrgUnitRelation),
            _ => throw new NotSupportedException()
        };

    private Relation Convert(OrgOrg org, OrgRelation<Employee, OrgAppointment> employeeAppointmentRelation)
    {
        // The type and the person are taken by indexer, but the appointment is found through
        // FindAppointment.
        RelationType relationType = org.RelationTypes[employeeAppointmentRelation.Type.Id];
        Person principal = org.People[employeeAppointmentRelation.Principle.Id];
        global::OrgStructure.Model.Appointment dependent = org.FindAppointment(employeeAppointmentRelation.Dependent.Id);
        Relation relation = new Relation(employeeAppointmentRelation.Id, relationType, principal, dependent);
        return relation;
    }

    private Relation Convert(OrgOrg org, OrgRelation<Employee, OrgProcuration> relation)
    {
        // The procuration is resolved by indexer from the organization's procurations, with the
        // employee as principal.
        RelationType relationType = org.RelationTypes[relation.Type.Id];
        Person principal = org.People[relation.Principle.Id];
        global::OrgStructure.Model.Procuration dependent = org.Procurations[relation.Dependent.Id];
        Relation result = new Relation(relation.Id, relationType, principal, dependent);
        return result;
    }

    private Relation Convert(OrgOrg org, OrgRelation<Employee, OrgGroup> relation)
    {
        // Builds a plain relation from the employee as principal to the structure group with the
        // same id.
        RelationType relationType = org.RelationTypes[relation.Type.Id];
        Person principal = org.People[relation.Principle.Id];
        global::OrgStructure.Model.OrgGroups.OrgGroup dependent = org.OrgGroups[relation.Dependent.Id];
        Relation result = new Relation(relation.Id, relationType, principal, dependent);
        return result;
    }

    private Relation Convert(OrgOrg org, EmployeeOrgUnitRelation employeeOrgUnitRelation)
    {
        // This relation kind exposes Employee and OrgUnit rather than Principle and Dependent,
        // mapped here to principal and dependent.
        RelationType relationType = org.RelationTypes[employeeOrgUnitRelation.Type.Id];
        Person principal = org.People[employeeOrgUnitRelation.Employee.Id];
        global::OrgStructure.Model.OrgUnit dependent = org.OrgUnits[employeeOrgUnitRelation.OrgUnit.Id];
        // A coordinator relation becomes the coordinator subtype carrying its two document
        // permissions; every other employee-to-unit relation becomes a plain Relation, with no
        // flags.
        if (employeeOrgUnitRelation is CoordinatorRelation coordinatorRelation)
        {
            return new OrgStructureCoordinatorRelation(employeeOrgUnitRelation.Id, relationType, principal, dependent)
            {
                AllowSignDocument = coordinatorRelation.AllowSignDocument,
                AllowWorkWithOutgoingDocument = coordinatorRelation.AllowWorkWithOutgoingDocument
            };
        }

        return new Relation(employeeOrgUnitRelation.Id, relationType, principal, dependent);
    }

    private Relation Convert(OrgOrg org, OrgRelation<Employee, Employee> relation)
    {
        // Both ends are looked up in the people collection, since each side is an employee.
        RelationType relationType = org.RelationTypes[relation.Type.Id];
        Person principal = org.People[relation.Principle.Id];
        Person dependent = org.People[relation.Dependent.Id];
        return new Relation(relation.Id, relationType, principal, dependent);
    }

    /// <summary>
    /// Returns the assistance subtype so the security classification access flag travels with the
    /// relation; the appointment is resolved the same way as in the plain appointment conversion.
    /// </summary>
    private OrgStructureAssistanceRelation Convert(OrgOrg org, AssistanceRelation relation)
    {
        RelationType relationType = org.RelationTypes[relation.Type.Id];
        Person principal = org.People[relation.Principle.Id];
        global::OrgStructure.Model.Appointment dependent = org.FindAppointment(relation.Dependent.Id);
        var result = new OrgStructureAssistanceRelation(relation.Id, relationType, principal, dependent)
        {
            CanAccessSecurityClassificationDocuments = relation.CanAccessSecurityClassificationDocuments
        };
        return result;
    }
}
