/*
 * Narrows an employee autocomplete to the members of one org unit when OrgUnitId is set. It loads
 * the unit and collects the distinct employees appointed to it. Every other item is marked
 * unavailable, and the unit's boss is marked unavailable as well, even though he belongs to it.
 * With no OrgUnitId only the base rules apply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Demands.Application.Autocompletes.Employees;
using Demands.Core;
using Demands.Core.Model.Organization;
using Demands.Services;
using Demands.Services.Extensions;

namespace Demands.Application.Autocompletes.Employees
{
    public class OrgUnitRelationEmployeeAutocompleteQuery : EmployeeAutocompleteQuery
    {
        #region Services

        private IAppointmentService AppointmentService => Service<IAppointmentService>.GetInstance();

        private IOrgUnitService OrgUnitService => Service<IOrgUnitService>.GetInstance();

        #endregion Services

        #region Property

        /// <summary>
        /// Null turns off both the membership check and the boss check.
        /// </summary>
        public Guid? OrgUnitId { get; set; }

        #endregion Property

        #region Override

        protected override void SetUnavailable(ICollection<AutocompleteItem<Employee>> items)
        {
            base.SetUnavailable(items);

            if (OrgUnitId != null)
            {
                var orgUnit = OrgUnitService.Get(OrgUnitId.Value);
                // A deleted unit gives an empty set, so every item is marked as not belonging to
                // the unit.
                var employees = orgUnit.IsDeleted ? new HashSet<Employee>() :
                    AppointmentService.GetByOrgUnit(orgUnit.Id).Select(x => x.Employee).Distinct().ToHashSet();

                items.Where(x => !employees.Contains(x.Value)).ForEach(x => x.SetUnavailable("Сотрудник не принадлежит к подразделению"));
                // This runs after the membership check, so the boss, who may also be a member, is
                // marked again with the boss reason.
                items.Where(x => x.Value == orgUnit.Boss).ForEach(x => x.SetUnavailable("Сотрудник является начальником подразделения"));
            }
        }

        #endregion Override
    }
}
