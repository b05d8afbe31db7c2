using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;

namespace Demands.Application.Autocompletes.Mobile;

/// <summary>
/// Searches receivers for the acquaintance distribution of a document (asked for by the mobile
/// DistributionAcquaintanceReceiverAutocompleteQueryMobileDTO): those already in the distribution
/// are unavailable.
/// </summary>
public class DistributionAcquaintanceReceiverAutocompleteQuery : DocumentAcquaintanceAutocompleteQuery
{
	protected override string TakenComment => "Уже в распределении";

	protected override IEnumerable<Appointment> GetTaken(Document document) => document.AcquaintanceDistribution.Appointments;
}
