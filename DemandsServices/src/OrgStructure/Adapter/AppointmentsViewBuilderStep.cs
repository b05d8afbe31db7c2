/*
 * Turns every appointment of the org structure into a view appointment that points at the employee
 * and org unit already in the view, registers it by id and on its employee, then reorders each
 * employee's appointments and gives each org unit its head's appointment. The head's appointment
 * is looked up in the map filled by the first loop, so the loops must run in this order.
 */
using Appointment = Demands.Core.Model.Organization.Appointment;

namespace Demands.Services.OrgStructure.Adapter;

/// <summary>
/// Makes the appointments of the view, gives every employee his appointments and every org unit
/// the appointment of its head.
/// </summary>
public class AppointmentsViewBuilderStep : DemandsOrganizationViewBuilderStep
{
    /// <summary>
    /// Both lookups below read the view's employees and org units, so those steps have to run
    /// first.
    /// </summary>
    protected override IReadOnlyCollection<Type> DependsOn => [typeof(OrgUnitsViewBuilderStep), typeof(EmployeesViewBuilderStep)];

    public override Task Execute(DemandsOrganizationViewBuilderContext context)
    {
        var view = context.View;

        foreach (var source in context.Organization.Appointments)
        {
            var employee = view.Employees.GetValueOrDefault(source.Person.Id);
            var orgUnit = view.OrgUnits.GetValueOrDefault(source.StaffPosition.OrgUnit.Id);
            // Such an appointment goes nowhere: not into view.Appointments and not onto any
            // employee list.
            if (employee == null || orgUnit == null)
                continue;

            var appointment = new Appointment
            {
                Id = source.Id,
                Employee = employee,
                OrgUnit = orgUnit,
                StaffPositionId = source.StaffPosition.Id,
                PostName = source.StaffPosition.PostName,
                IsMain = source.IsMain,
                From = source.From,
                To = source.To
            };

            // The indexer overwrites, so a second appointment with the same id replaces the first
            // in the map.
            view.Appointments[appointment.Id] = appointment;
            employee.Appointments.Add(appointment);
        }

        foreach (var employee in view.Employees.Values)
        {
            // Main appointments come first, then the newest start date; a missing From counts as
            // the earliest, so an appointment with no start date sorts after one that has a start
            // date.
            employee.Appointments = employee.Appointments
                .OrderByDescending(x => x.IsMain)
                .ThenByDescending(x => x.From ?? DateTime.MinValue)
                .ToList();
        }

        foreach (var source in context.Organization.OrgUnits)
        {
            var chief = source.Chief?.Appointment;
            // The indexer cannot miss, because the units step added every unit; a chief whose
            // appointment was skipped above yields null.
            view.OrgUnits[source.Id].BossAppointment = chief == null ? null : view.Appointments.GetValueOrDefault(chief.Id);
        }

        return Task.CompletedTask;
    }
}
