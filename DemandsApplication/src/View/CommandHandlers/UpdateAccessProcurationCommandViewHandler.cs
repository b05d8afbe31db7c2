/*
 * Lets an employee edit who has manual access to a procuration. GetDraft offers the form only when
 * the procuration is accessible by default to the profile's real employee, and it lists both the
 * manual and the default receivers. ExecuteAsync passes the submitted manual receivers to the
 * procuration service.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Application.Requests;
using Demands.Application.View.DTO.Command;
using Demands.Application.View.DTO.Employees;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Services;

namespace Demands.Application.View.CommandHandlers;

public sealed class UpdateAccessProcurationCommandViewHandler : CommandHandler<UpdateAccessProcurationCommandViewDTO>
{
	private readonly IProcurationService _procurationService;

	public UpdateAccessProcurationCommandViewDTO GetDraft(Procuration procuration, Profile profile)
	{
		// A null draft means the command is not offered to this profile.
		if (!procuration.IsAccessibleByDefaultTo(profile.RealEmployee))
			return null;

		return new UpdateAccessProcurationCommandViewDTO
		{
			ProfileId = profile.Id,
			ProcurationId = procuration.Id,
			AccessReceivers = procuration.ManualAccessList.Select(x => new EmployeeDetailsViewDTO(x)).ToList(),
			DefaultAccessReceivers = procuration.GetDefaultAccessList().Select(x => new EmployeeDetailsViewDTO(x)).ToList()
		};
	}

	public override async Task<object> ExecuteAsync(UpdateAccessProcurationCommandViewDTO request, CancellationToken ct)
	{
		var procuration = _procurationService.Get(request.ProcurationId);
		// Only the manual list is sent. Default receivers appear in the draft but are not part of
		// the update.
		var readers = request.AccessReceivers.Select(x => x.CurrentData).ToArray();
		await _procurationService.UpdateAccess(procuration, readers);
		return null;
	}

	public UpdateAccessProcurationCommandViewHandler(IProcurationService procurationService)
	{
		_procurationService = procurationService;
	}
}
