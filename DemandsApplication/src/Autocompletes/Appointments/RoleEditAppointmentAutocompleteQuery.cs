/*
 * Restricts suggestions for editing a role to appointments within one org unit, on top of the base
 * rules. Already chosen employees, appointments outside the unit and, unless AddBoss is set, the
 * unit's boss appointment are marked unavailable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Demands;
using Demands.Application.Autocompletes;
using Demands.Core.Model.Organization;

namespace Demands.Application.Autocompletes.Appointments;

public class RoleEditAppointmentAutocompleteQuery : AppointmentAutocompleteQuery
{
    public Guid OrgUnitId { get; set; }

    public bool AddBoss { get; set; }

    public List<Guid> EmployeeIdsToRemove { get; set; } = new List<Guid>();

    protected override void SetUnavailable(ICollection<AutocompleteItem<Appointment>> items)
    {
        base.SetUnavailable(items);

        // Matching is by employee id, so every appointment of a listed employee is blocked, not
        // only the one chosen.
        items.Where(x => EmployeeIdsToRemove.Contains(x.Value.Employee.Id))
            .ForEach(x => x.SetUnavailable("Уже выбран"));

        var orgUnit = OrgUnitService.Get(OrgUnitId);
        var appointments = AppointmentService.GetByOrgUnit(OrgUnitId);
        items
            .Where(x => !appointments.Contains(x.Value))
            .ForEach(x => x.SetUnavailable("Сотрудник не принадлежит к подразделению"));
        if (!AddBoss)
        {
            items.Where(x => x.Value == orgUnit.BossAppointment)
                .ForEach(x => x.SetUnavailable("Нельзя выбрать начальника"));
        }
    }
}
