/*
 * Pairs an employee with their facsimile. The class is partial, so other declarations may add
 * members.
 */
namespace Demands.Application.View.DTO.Employees.Facsimilies;

public partial class EmployeeWithFacsimileViewDTO : ViewDTO
{
    public EmployeeViewDTO Employee { get; set; }

    public FacsimileViewDTO Facsimile { get; set; }
}
