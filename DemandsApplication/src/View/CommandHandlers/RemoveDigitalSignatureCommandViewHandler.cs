/*
 * Removes one of the current user's own digital signatures. Only real profiles may run it. The
 * signature is looked up by id among the signatures of the user's real employee, and the removal
 * itself is handed to the employee service.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Application.Requests;
using Demands.Application.View.DTO.Command;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Services.Exceptions;

namespace Demands.Application.View.CommandHandlers
{
	public class RemoveDigitalSignatureCommandViewHandler : CommandHandler<RemoveDigitalSignatureCommandViewDTO>
	{
		private readonly IUserService _userService;
		private readonly IEmployeeService _employeeService;

		public override bool CanExecute(Profile profile)
		{
			// Profiles of any other type cannot execute this command.
			return profile.Type == ProfileType.Real;
		}

		public override async Task<object> ExecuteAsync(RemoveDigitalSignatureCommandViewDTO request, CancellationToken ct)
		{
			var employee = _userService.User.RealEmployee;
			// Only this employee's collection is searched, so an id that belongs to someone else
			// is treated like an unknown id and raises ValidationException. SingleOrDefault would
			// throw if two signatures shared the id.
			var signature = employee.DigitalSignatures.SingleOrDefault(x => x.Id == request.DigitalSignatureId);
			if (signature == null)
				throw new ValidationException();

			await _employeeService.RemoveDigitalSignature(employee, signature);
			return null;
		}

		public RemoveDigitalSignatureCommandViewHandler(IUserService userService, IEmployeeService employeeService)
		{
			_userService = userService;
			_employeeService = employeeService;
		}
	}
}
