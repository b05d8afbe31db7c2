/*
 * An employee autocomplete for choosing an assistant or substitute for a given appointment. The
 * appointment's own employee is always unavailable. Admins and role admins may pick anyone else.
 * All other users are limited to candidates built from the appointment's subordinates plus either
 * top management without the appointment's supervisors, for a department group, or everyone
 * appointed in the appointment's org unit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Demands.Application.Autocompletes;
using Demands.Application.Autocompletes.Employees;
using Demands.Core;
using Demands.Core.Model.Organization;
using Demands.Services;
using Demands.Services.Extensions;

namespace Demands.Application.Autocompletes.Employees
{
    public class RoleEditAssistantOrSubstituteAutocompleteQuery : EmployeeAutocompleteQuery
    {
        #region Services

        private IAppointmentService AppointmentService => Service<IAppointmentService>.GetInstance();

        #endregion Services

        #region Property

        public Guid OrgUnitId { get; set; }
        public Guid MasterOrAbsenteeAppointmentId { get; set; }

        #endregion Property

        #region Override

        protected override void SetUnavailable(ICollection<AutocompleteItem<Employee>> items)
        {
            base.SetUnavailable(items);

            var appointment = AppointmentService.Get(MasterOrAbsenteeAppointmentId);
            items.Where(x => x.Value == appointment.Employee).ForEach(x => x.SetUnavailable("Работник не может быть ассистентом самому себе"));

            // The self-assignment check above still applies to admins; only the candidate
            // restriction is skipped.
            if (UserService.IsAdmin() || UserService.IsRoleAdmin())
            {
                return;
            }

            var candidates = GetCandidates(appointment);
            items.Where(x => !candidates.Contains(x.Value)).ForEach(x => x.SetUnavailable("Вы не можете назначить данного работника"));
        }

        #endregion Override
        private List<Employee> GetCandidates(Appointment appointment)
        {
            IEnumerable<Appointment> candidates = appointment.GetSubordinates().AsEnumerable();
            // Example: at DepartmentGroup level, subordinates S1 and S2 united with top management
            // T1 and T2, minus supervisor T1, give S1, S2 and T2; Except also removes a supervisor
            // who came from the subordinates.
            candidates = appointment.OrgUnit.Level == OrgUnitLevel.DepartmentGroup ?
                candidates.Union(AppointmentService.GetTopManagement()).Except(appointment.GetSupervisors()) :
                candidates.Union(AppointmentService.GetByOrgUnit(appointment.OrgUnit.Id));

            // One employee holding two candidate appointments appears twice here, which does not
            // affect the Contains check.
            return candidates.Select(x => x.Employee).ToList();
        }
    }
}
