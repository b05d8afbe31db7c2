using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;

namespace Demands.Application.View.DTO.Employees.Facsimilies;

public partial class EmployeeWithFacsimileViewDTO
{
    public EmployeeWithFacsimileViewDTO()
    {
    }

    /// <summary>
    /// The employee with his facsimile, for a list asked for under the profile. The view converters
    /// read the signed-in user themselves, so the profile does not change the conversion.
    /// </summary>
    public EmployeeWithFacsimileViewDTO(Profile profile, Employee employee, Facsimile facsimile)
    {
        Employee = employee?.ToViewDTO();
        Facsimile = facsimile?.ToViewDTO();
    }
}
