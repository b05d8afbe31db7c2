/*
 * Saves a facsimile from the request for the real employee behind the current user. The employee
 * comes from the user service, not from the request, so the request supplies only the facsimile
 * itself.
 */
using Demands.Application.Requests;
using Demands.Application.View.DTO.Command.Facsimiles;
using Demands.Services;
using System.Threading;
using System.Threading.Tasks;

namespace Demands.Application.View.CommandHandlers.Facsimiles
{
    public sealed class SaveFacsimileCommandViewHandler : CommandHandler<SaveFacsimileCommandViewDTO>
    {
        private readonly IEmployeeService _employeeService;
        private readonly IUserService _userService;

        public SaveFacsimileCommandViewHandler(IEmployeeService employeeService, IUserService userService)
        {
            _employeeService = employeeService;
            _userService = userService;
        }

        public override async Task<object?> ExecuteAsync(SaveFacsimileCommandViewDTO request, CancellationToken ct)
        {
            var realEmployee = _userService.GetCurrentRealEmployee();
            await _employeeService.SaveFacsimile(realEmployee, request.Facsimile);
            // The client gets no payload back, only completion.
            return null;
        }
    }
}
