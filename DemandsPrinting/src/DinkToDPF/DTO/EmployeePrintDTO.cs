/*
 * Holds an employee's name parts separately for the print templates.
 */
namespace Demands.Printing.DinkToDPF.DTO;

public class EmployeePrintDTO
{
    public string LastName { get; set; }

    public string FirstName { get; set; }

    public string MiddleName { get; set; }
}
