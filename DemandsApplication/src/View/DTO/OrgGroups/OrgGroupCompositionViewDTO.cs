/*
 * Lists what an org group is made of: employees, org units rendered as plates, and appointments.
 * The class is sealed, and all three lists start empty.
 */
using Demands.Application.View.DTO.DocumentLists;
using Demands.Application.View.DTO.Employees;
using System.Collections.Generic;

namespace Demands.Application.View.DTO.OrgGroups;

public sealed class OrgGroupCompositionViewDTO : ViewDTO
{
    public List<EmployeeViewDTO> Employees { get; set; } = [];

    public List<PlateViewDTO> OrgUnits { get; set; } = [];

    public List<AppointmentViewDTO> Appointments { get; set; } = [];
}
