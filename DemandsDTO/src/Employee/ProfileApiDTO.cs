using Demands.Core.Model.Profiles;

namespace Demands.DTO.Employee;

/// <summary>
/// A role in which an employee works (own, substitute, assistant...).
/// </summary>
public class ProfileApiDTO : ApiDTO
{
    public Guid Id { get; set; }

    public ProfileType Type { get; set; }

    public EmployeeApiDTO RealEmployee { get; set; }

    public AppointmentApiDTO Appointment { get; set; }
}
