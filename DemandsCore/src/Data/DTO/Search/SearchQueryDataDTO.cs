namespace Demands.Core.Data.DTO.Search;

/// <summary>
/// A saved search of an employee.
/// </summary>
public class SearchQueryDataDTO : EntityDataDTO
{
    public string Name { get; set; }
    public DateTime CreateTime { get; set; }
    public Guid EmployeeId { get; set; }
    public List<TokenDataDTO> Tokens { get; set; } = new();
}
