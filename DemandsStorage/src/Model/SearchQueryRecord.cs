/*
 * An employee's saved search, with its name, creation time, soft-delete flag, and the query tokens
 * as JSON.
 */
namespace Demands.Storage.Model
{
    public class SearchQueryRecord : Record
    {
        public string Name { get; set; }
        public bool IsDeleted { get; set; }
        public DateTime CreateTime { get; set; }
        public Guid EmployeeId { get; set; }
        public string TokensJson { get; set; }
    }
}
