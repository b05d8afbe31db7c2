/*
 * Restricts which appointments can be picked as a controller of a document task. After the base
 * rules, it disables every item that is not a subordinate of the current user's profile matching
 * ProfileId. It then disables owners of implementation-control entries whose task id equals
 * TaskId. An item that fails both checks receives both SetUnavailable calls, in that order.
 */
using Demands.Core;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Organization;
using Demands.Services;
using Demands.Services.Actions.Documents;
using Demands.Services.Extensions;

namespace Demands.Application.Autocompletes.Appointments;

public class DocumentControllerAutocompleteQuery : AppointmentAutocompleteQuery
{
    private IDocumentService DocumentApi => Service<IDocumentService>.GetInstance();

    public Guid DocumentId { get; set; }
    public Guid TaskId { get; set; }
    public Guid ProfileId { get; set; }

    protected override async Task SetUnavailableAsync(ICollection<AutocompleteItem<Appointment>> items)
    {
        await base.SetUnavailableAsync(items);
        
        var document = await DocumentApi.Get(DocumentId);
        var subordinates = GetSubordinates();
        
        items
            .Where(x => !subordinates.Contains(x.Value))
            .ForEach(x => x.SetUnavailable("Не является подчинённым"));

        // A hash set gives constant-time owner lookups while scanning the items.
        var existingControllers = document.ImplementationControl.Where(x => x.ImplementationTask.Id == TaskId).Select(x => x.Owner).ToHashSet();

        items
            .Where(x => existingControllers.Contains(x.Value))
            .ForEach(x => x.SetUnavailable("Уже осуществляет контроль"));
    }

    private List<Appointment> GetSubordinates()
    {
        // Single throws if the user has no profile with ProfileId, or has more than one.
        return User.AggregatedProfile.Profiles.Single(x => x.Id == ProfileId).Appointment.GetSubordinates();
    }
}
