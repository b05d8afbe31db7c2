/*
 * An employee as the API shows him: the three parts of the name, the email and the main post.
 */
namespace Demands.DTO.Employee;

public class EmployeeApiDTO : ApiDTO
{
    public Guid Id { get; set; }

    public string LastName { get; set; }

    public string FirstName { get; set; }

    public string MiddleName { get; set; }

    public string Email { get; set; }

    /// <summary>The post of the main appointment.</summary>
    public string PostName { get; set; }
}
