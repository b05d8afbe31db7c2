/*
 * Returns every employee with a stored facsimile, each wrapped together with the requesting
 * profile in a view DTO.
 */
using Demands.Application.Requests;
using Demands.Application.View.DTO.Employees.Facsimilies;
using Demands.Application.View.DTO.Queries.Facsimiles;
using Demands.Core.Configurations;
using Demands.Services;
using System.Linq;

namespace Demands.Application.View.QueryHandlers.Facsimiles
{
    public class GetEmployeesFacsimileQueryViewHandler :
        QueryHandler<GetEmployeesFacsimileQueryViewDTO>
    {
        private readonly IEmployeeService _employeeService;

        public GetEmployeesFacsimileQueryViewHandler(IEmployeeService employeeService) =>
            _employeeService = employeeService;

        /// <summary>
        /// Employees whose Facsimile is null are dropped; filtering and wrapping are deferred until
        /// the returned sequence is enumerated.
        /// </summary>
        protected override object Execute(GetEmployeesFacsimileQueryViewDTO request) => _employeeService.GetAll()
            .Where(x => x.Facsimile != null)
            .Select(x => new EmployeeWithFacsimileViewDTO(request.Profile, x, x.Facsimile));
    }
}
