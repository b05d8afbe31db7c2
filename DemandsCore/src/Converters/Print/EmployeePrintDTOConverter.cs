using Demands.Core.Model.Organization;
using Demands.Printing.DinkToDPF.DTO;

namespace Demands.Core.Converters.Print;

/// <summary>
/// The employee's name parts as printed; all members map by name.
/// </summary>
public class EmployeePrintDTOConverter : AutomapperPrintDTOConverter<Employee, EmployeePrintDTO>
{
}
