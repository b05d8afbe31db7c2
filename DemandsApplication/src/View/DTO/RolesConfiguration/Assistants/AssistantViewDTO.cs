/*
 * Links an assistant employee to an appointment, with a flag for access to documents that have a
 * security classification.
 */
using System;
using Demands.Application.View.DTO.Employees;

namespace Demands.Application.View.DTO.RolesConfiguration.Assistants;

public class AssistantViewDTO
{
    public Guid Id { get; set; }

    public AppointmentViewDTO Appointment { get; set; }

    public EmployeeViewDTO Assistant { get; set; }
    public bool CanAccessSecurityClassificationDocuments { get; set; }
}
