using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Employees;
using Demands.Core.Model.Organization;
using Demands.Services;

namespace Demands.Application.View.CommandHandlers.Facsimiles;

internal static class EmployeeServiceFacsimileExtensions
{
    /// <summary>Stores the facsimile the employee drew in the web client.</summary>
    public static Task SaveFacsimile(this IEmployeeService self, Employee employee, FacsimileViewDTO facsimile)
        => self.SaveFacsimileAsync(employee, facsimile.FromViewDTO());
}
