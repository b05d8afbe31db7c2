/*
 * Saves the employee roles of an organizational unit by comparing the requested relation lists
 * with its stored employee-to-unit relations and applying only the difference. ExecuteAsync checks
 * that the unit exists and that the user may edit its roles, loads the current relations into a
 * RelationModificationBuilder, then feeds it each editable relation list and the coordinator
 * choice. The builder diffs against that single snapshot, and GetResult hands both the add and
 * remove lists to IOrgRelationService in one call before a roles-changed event is raised. Relation
 * types the user cannot edit never reach the builder, so their relations stay as they are.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Application.Requests;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command.Roles;
using Demands.Application.View.DTO.Employees;
using Demands.Application.View.DTO.RolesConfiguration;
using Demands.Core.Model.Organization;
using Demands.Services;
using Demands.Services.Events.Domain;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;

namespace Demands.Application.View.CommandHandlers.Roles
{
    public class UpdateOrgUnitRolesCommandViewHandler : CommandHandler<UpdateOrgUnitRolesCommandViewDTO>
    {
        private readonly IUserService _userService;
        private readonly IOrgUnitService _orgUnitService;
        private readonly IOrgRelationService _orgRelationService;
        private readonly RolesConfigurationService _rolesConfigurationService;
        private readonly IEmployeeService _employeeService;
        private readonly IDomainEventService _domainEventService;

        public UpdateOrgUnitRolesCommandViewHandler(
            IUserService userService,
            IOrgUnitService orgUnitService,
            IOrgRelationService orgRelationService,
            RolesConfigurationService rolesConfigurationService,
            IEmployeeService employeeService,
            IDomainEventService domainEventService)
        {
            _userService = userService;
            _orgUnitService = orgUnitService;
            _orgRelationService = orgRelationService;
            _rolesConfigurationService = rolesConfigurationService;
            _employeeService = employeeService;
            _domainEventService = domainEventService;
        }

        public override async Task<object> ExecuteAsync(UpdateOrgUnitRolesCommandViewDTO request, CancellationToken ct)
        {
            // An unknown unit id fails as a validation error, before the permission check.
            var orgUnit = _orgUnitService.Get(request.OrgUnitId);
            
            if (orgUnit == null)
            {
                throw new ValidationException();
            }

            if (!_rolesConfigurationService.CanEditRolesInOrgUnit(_userService.User.Profile, orgUnit))
            {
                throw new LackPermissionException();
            }

            var existingRelations = _orgRelationService.GetEmployeeOrgUnitRelations(orgUnit).ToList();

            var builder = new RelationModificationBuilder(orgUnit, existingRelations);

            // Only the types in this list are touched: request entries for other types are
            // ignored, and their stored relations are neither added nor removed.
            var editableOrgRelationTypesIds = _rolesConfigurationService.GetEditableOrgRelationTypesIds(orgUnit, _userService.User.Profile);

            // Both updates write into the same builder, and nothing is persisted until GetResult
            // is passed to UpdateRelations.
            UpdateRelationList(request, editableOrgRelationTypesIds, builder, orgUnit);

            UpdateCoordinatorRelation(request, editableOrgRelationTypesIds, orgUnit, builder);

            var (toAdd, toRemove) = builder.GetResult();

            await _orgRelationService.UpdateRelations(toAdd, toRemove);
            
            // The event is raised after the relations are saved, even when the difference was
            // empty.
            await _domainEventService.RaiseRolesChanged(orgUnit);

            return null;
        }

        private void UpdateCoordinatorRelation(
            UpdateOrgUnitRolesCommandViewDTO request,
            List<Guid> editableOrgRelationTypesIds,
            OrgUnit orgUnit,
            RelationModificationBuilder relationBuilder)
        {
            var coordinatorTypeId = OrgRelationType.CoordinatorEmployeeAndOrgUnitId;

            // When the coordinator type is editable, an absent CoordinatorRelation, or an employee
            // that is missing or not allowed, yields a null employee and false flags. This removes
            // any existing coordinator relation.
            if (editableOrgRelationTypesIds.Contains(coordinatorTypeId))
            {
                var coordinatorUpdateDTO = request.CoordinatorRelation;
                
                var employee = GetEmployeeSafe(coordinatorUpdateDTO?.Employee, coordinatorTypeId, orgUnit);

                var relationType = _orgRelationService.GetType(coordinatorTypeId);

                relationBuilder.UpdateCoordinatorRelation(
                    employee,
                    relationType,
                    coordinatorUpdateDTO?.AllowSignDemands ?? false,
                    coordinatorUpdateDTO?.AllowWorkWithOutgoingDemands ?? false);
            }
        }

        private void UpdateRelationList(
            UpdateOrgUnitRolesCommandViewDTO request, 
            List<Guid> editableOrgRelationTypesIds, 
            RelationModificationBuilder relationBuilder,
            OrgUnit orgUnit)
        {
            var relationLists = request.RelationLists.Where(x => editableOrgRelationTypesIds.Contains(x.RelationType.Id));
            
            foreach (var relationList in relationLists)
            {
                var type = _orgRelationService.GetType(relationList.RelationType.Id);

                // Unknown, absent or disallowed employees are dropped rather than reported, so a
                // list made only of such entries clears every relation of that type.
                var employees = GetEmployeesSafe(relationList.Employees, type.Id, orgUnit);

                relationBuilder.UpdateRelations(employees, type);
            }
        }

        private IEnumerable<Employee> GetEmployeesSafe(IEnumerable<EmployeeViewDTO> dtos, Guid relationTypeId, OrgUnit orgUnit)
        {
            // Nulls from GetEmployeeSafe are filtered out and duplicates are removed with
            // Distinct, so each employee appears at most once per type.
            return dtos
                .Select(x => GetEmployeeSafe(x, relationTypeId, orgUnit))
                .Where(x => x != null)
                .Distinct();
        }

        private Employee GetEmployeeSafe(EmployeeViewDTO dto, Guid relationTypeId, OrgUnit orgUnit)
        {
            if (dto == null)
            {
                return null;
            }

            var employee = _employeeService.GetEmployee(dto.Id);

            if (employee == null)
            {
                return null;
            }

            // Relation types outside AllowEmployeesOnlyFromOrgUnitIds accept any existing
            // employee. For the listed types, the employee needs an appointment in this unit and
            // must not be the unit's boss; otherwise null is returned.
            if (!OrgRelationType.AllowEmployeesOnlyFromOrgUnitIds.Contains(relationTypeId))
            {
                return employee;
            }

            if (employee.GetAppointmentInOrgUnit(orgUnit) != null
                && employee != orgUnit.Boss)
            {
                return employee;
            }

            return null;
        }

        /// <summary>
        /// Treats two coordinator relations as equal when the unit, employee, type id and both
        /// permission flags all match; GetHashCode XORs the same five values, so equal relations
        /// hash alike.
        /// </summary>
        private sealed class CoordinationRelationComparer : IEqualityComparer<CoordinatorRelation>
        {
            public static readonly CoordinationRelationComparer Instance = new CoordinationRelationComparer();

            public bool Equals(CoordinatorRelation x, CoordinatorRelation y)
            {
                if (x == null && y == null)
                {
                    return true;
                }

                if (x == null || y == null)
                {
                    return false;
                }

                return x.OrgUnit == y.OrgUnit
                    && x.Employee == y.Employee
                    && x.Type.Id == y.Type.Id
                    && x.AllowSignDocument == y.AllowSignDocument
                    && x.AllowWorkWithOutgoingDocument == y.AllowWorkWithOutgoingDocument;
            }

            public int GetHashCode(CoordinatorRelation obj)
            {
                return obj.OrgUnit.GetHashCode()
                    ^ obj.Employee.GetHashCode()
                    ^ obj.Type.Id.GetHashCode()
                    ^ obj.AllowSignDocument.GetHashCode()
                    ^ obj.AllowWorkWithOutgoingDocument.GetHashCode();
            }
        }

        /// <summary>
        /// Accumulates additions and removals across calls for several relation types; its lists
        /// only grow and are never cleared.
        /// </summary>
        private sealed class RelationModificationBuilder
        {
            public void UpdateRelations(IEnumerable<Employee> newRelationEmployees, OrgRelationType orgRelationType)
            {
                var newEmployees = newRelationEmployees.ToList();

                var existingRelations = _allExistingRelations.Where(x => x.Type == orgRelationType).ToList();

                // Example: the stored employees for this type are A and B, and the request has B
                // and C. A's relation is removed, C gets a new relation with a fresh id and its
                // appointment in the unit, and B is left untouched.
                var toRemove = existingRelations.Where(x => newEmployees.All(e => e != x.Employee)).ToList();
                _toRemove.AddRange(toRemove);

                var toAdd = newEmployees
                    .Where(x => existingRelations.All(r => r.Employee != x))
                    .Select(
                        x => new EmployeeOrgUnitRelation
                        {
                            Id = Guid.NewGuid(),
                            Dependent = _orgUnit,
                            Principle = x,
                            EmployeeAppointmentInOrgUnit = x.GetAppointmentInOrgUnit(_orgUnit),
                            Type = orgRelationType
                        });
                _toAdd.AddRange(toAdd);
            }

            public void UpdateCoordinatorRelation(
                Employee coordinatorEmployee,
                OrgRelationType coordinatorRelationType,
                bool allowSignDocument,
                bool allowWorkWithOutgoingDocument)
            {
                // Every stored CoordinatorRelation is considered regardless of its type, and the
                // new set holds at most one relation.
                var existingRelations = _allExistingRelations.OfType<CoordinatorRelation>().ToList();

                var newCoordinatorRelationRelations = new List<CoordinatorRelation>();

                if (coordinatorEmployee != null)
                {
                    newCoordinatorRelationRelations.Add(new CoordinatorRelation
                    {
                        Type = coordinatorRelationType,
                        Dependent = _orgUnit,
                        Principle = coordinatorEmployee,
                        EmployeeAppointmentInOrgUnit =  coordinatorEmployee.GetAppointmentInOrgUnit(_orgUnit),
                        AllowSignDocument = allowSignDocument,
                        AllowWorkWithOutgoingDocument = allowWorkWithOutgoingDocument
                    });
                }

                // Because every field of the comparer takes part, changing only a flag counts as a
                // different relation. For example, if the stored coordinator A may sign and the
                // request sends A without signing, the old relation is removed and a new one is
                // added; an identical request changes nothing.
                var toRemove = existingRelations
                    .Except(newCoordinatorRelationRelations, CoordinationRelationComparer.Instance)
                    .ToList();
            
                _toRemove.AddRange(toRemove);

                var toAdd = newCoordinatorRelationRelations.Except(existingRelations, CoordinationRelationComparer.Instance);
                _toAdd.AddRange(toAdd);
            }

            /// <summary>
            /// Returns the builder's own lists, not copies, so any later builder call would still
            /// change them.
            /// </summary>
            public (IReadOnlyCollection<EmployeeOrgUnitRelation>, IReadOnlyCollection<EmployeeOrgUnitRelation>) GetResult()
            {
                return (_toAdd, _toRemove);
            }

            public RelationModificationBuilder(OrgUnit orgUnit, IReadOnlyCollection<EmployeeOrgUnitRelation> allExistingRelations)
            {
                _orgUnit = orgUnit;
                _allExistingRelations = allExistingRelations;
            }

            private readonly List<EmployeeOrgUnitRelation> _toAdd = new List<EmployeeOrgUnitRelation>();
            private readonly List<EmployeeOrgUnitRelation> _toRemove = new List<EmployeeOrgUnitRelation>();

            private readonly OrgUnit _orgUnit;
            /// <summary>
            /// This is the snapshot taken at construction; every diff is computed against it, not
            /// against changes made earlier in the same run.
            /// </summary>
            private readonly IReadOnlyCollection<EmployeeOrgUnitRelation> _allExistingRelations;
        }
    }
}
