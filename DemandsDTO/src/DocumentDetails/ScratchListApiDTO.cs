using Demands.DTO.Employee;

namespace Demands.DTO.DocumentDetails;

/// <summary>
/// A list of remarks made by one employee.
/// </summary>
public class ScratchListApiDTO : ApiDTO
{
    public Guid Id { get; set; }

    public EmployeeApiDTO Author { get; set; }

    public DateTime CreateTime { get; set; }

    public DateTime? PublishTime { get; set; }

    public List<ScratchApiDTO> Scratches { get; set; } = new();
}
