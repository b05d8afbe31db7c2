namespace Demands.Core.Model;

/// <summary>
/// The contents of a verified licence: who it is issued to, for what, for how many employees and
/// until when.
/// </summary>
public class License
{
    public Guid Id { get; set; }
    public string Organization { get; set; }
    public string CEO { get; set; }
    public string Product { get; set; }
    public string Configuration { get; set; }
    public int EmployeesLimit { get; set; }
    public DateTime IssueDate { get; set; }
    public DateTime ExpirationDate { get; set; }
}
