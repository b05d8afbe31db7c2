using Demands.Application.View.DTO.Employees.Facsimilies;

namespace Demands.Application.View.DTO.Queries.Facsimiles;

/// <summary>
/// Has no members of its own.
/// </summary>
public partial class GetEmployeesFacsimileQueryViewDTO : QueryViewDTO
{
}
