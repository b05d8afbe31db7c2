/*
 * A section stored as JSON, belonging to a profile and an employee.
 */
namespace Demands.Storage.Model
{
    public class SectionRecord : Record
    {
        public Guid ProfileId { get; set; }
        public Guid EmployeeId { get; set; }
        public string SectionJson { get; set; }
    }
}
