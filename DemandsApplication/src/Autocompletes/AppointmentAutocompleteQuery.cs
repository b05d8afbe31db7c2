/*
 * Appointment autocomplete finds appointments by Term in the org structure scope of the current
 * profile's appointment, or else the user's. It resolves given ids through the appointment service
 * and sends each appointment to the client as its view DTO.
 */
using Demands.Application.View.DTO;
using Demands.Core;
using Demands.Core.Model.Organization;
using Demands.Services;

namespace Demands.Application.Autocompletes;

/// <summary>Searches appointments in the org structure visible from the current appointment.</summary>
public class AppointmentAutocompleteQuery : EntityAutocompleteQuery<Appointment>
{
	protected IAppointmentService AppointmentService => Service<IAppointmentService>.GetInstance();

	protected IOrgUnitService OrgUnitService => Service<IOrgUnitService>.GetInstance();

	protected override async Task<List<AutocompleteItem<Appointment>>> GetSourceItemsAsync(CancellationToken ct)
		=> (await OrgStructureSearch.SearchAppointments(Term)).Select(x => x.ToAutocompleteItem()).ToList();

	/// <summary>
	/// Ids the service does not know are dropped instead of failing. The result is built
	/// synchronously and wrapped in a completed task.
	/// </summary>
	protected override Task<IEnumerable<AutocompleteItem<Appointment>>> GetItemsByIdsAsync(IReadOnlySet<Guid> ids, CancellationToken ct)
		=> Task.FromResult(ids
			.Select(id => AppointmentService.TryGet(id, out var appointment) ? appointment : null)
			.Where(x => x != null)
			.Select(x => x.ToAutocompleteItem()));

	protected override object Convert(Appointment entity) => entity.ToViewDTO();
}
