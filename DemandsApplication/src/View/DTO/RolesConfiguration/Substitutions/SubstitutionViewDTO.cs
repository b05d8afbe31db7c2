/*
 * View models for substitutions: a list item and details keyed by batch, an absentee with their
 * appointments, and substitutes grouped per appointment. It also includes a single substitution
 * whose ToString gives a one-line trace. Only SubstitutionListItemViewDTO and SubstitutionViewDTO
 * are public; the other three are internal to the assembly.
 */
using System;
using Demands.Application.View.DTO.Command.Substitutions;
using Demands.Core.Model.Extensions;

namespace Demands.Application.View.DTO.RolesConfiguration.Substitutions;

/// <summary>
/// Substitutes covering one appointment, with a shared flag for access to documents with a security
/// classification.
/// </summary>
internal sealed class SubstitutesForAppointmentViewDTO
{
    public Demands.Application.View.DTO.Employees.AppointmentViewDTO Appointment { get; set; }
    public Demands.Application.View.DTO.Employees.EmployeeViewDTO[] Employees { get; set; }
    public bool CanAccessSecurityClassificationDocuments { get; set; }
}

internal sealed class SubstitutionAbsenteeViewDTO
{
    /// <summary>
    /// Both members are required, so an object initializer must set Employee and Appointments.
    /// </summary>
    public required Demands.Application.View.DTO.Employees.EmployeeViewDTO Employee { get; set; }
    public required Demands.Application.View.DTO.Employees.AppointmentViewDTO[] Appointments { get; set; }
}

/// <summary>
/// Details of one substitution: the absentee, the period, substitutes per appointment, the reason,
/// the order number and the command that deletes it.
/// </summary>
internal sealed class SubstitutionDetailsViewDTO
{
    public Demands.Application.View.DTO.Employees.EmployeeViewDTO AbsenteeEmployee { get; set; }
    public DateTime From { get; set; }
    public DateTime To { get; set; }
    public SubstitutesForAppointmentViewDTO[] SubstitutesForAppointment { get; set; }
    public string Reason { get; set; }
    public string OrderNumber { get; set; }
    public DeleteSubstitutionsCommandViewDTO DeleteSubstitutionCommand { get; set; }
}

public sealed class SubstitutionListItemViewDTO
{
    public Guid BatchId { get; set; }
    public Demands.Application.View.DTO.Employees.EmployeeViewDTO Absentee { get; set; }
    public DateTime From { get; set; }
    public DateTime To { get; set; }
}

public sealed class SubstitutionViewDTO
{
    public Guid? Id { get; set; }
    public Demands.Application.View.DTO.Employees.EmployeeViewDTO Substitute { get; set; }
    public Demands.Application.View.DTO.Employees.AppointmentViewDTO Appointment { get; set; }
    public DateTime From { get; set; }
    public DateTime To { get; set; }
    public string Reason { get; set; }
    public string OrderNumber { get; set; }
    public bool CanAccessSecurityClassificationDocuments { get; set; }

    /// <summary>
    /// Builds a one-line summary: the substitute's name, an arrow, the appointment employee's name,
    /// and From and To in the current culture's short date format. The Id is appended only when
    /// present. A null Substitute or Appointment leaves that name empty through null-conditional
    /// access. For example, with Id null the result ends at the To date.
    /// </summary>
    public override string ToString() =>
        $"{Substitute?.GetLastNameWithInitials()}->{Appointment?.Employee?.GetLastNameWithInitials()} from {From:d} to {To:d}" +
        (Id != null ? $" with Id:{Id}" : "");
}
