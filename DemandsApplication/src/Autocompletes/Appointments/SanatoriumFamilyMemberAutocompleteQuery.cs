/*
 * Allows only main appointments to be chosen, marking every other suggestion unavailable after the
 * base rules have run.
 */
using System.Collections.Generic;
using System.Linq;
using Demands;
using Demands.Application.Autocompletes;
using Demands.Core.Model.Organization;

namespace Demands.Application.Autocompletes.Appointments;

internal class SanatoriumFamilyMemberAutocompleteQuery : AppointmentAutocompleteQuery
{
    protected override void SetUnavailable(ICollection<AutocompleteItem<Appointment>> items)
    {
        base.SetUnavailable(items);
        
        items.Where(x => !x.Value.IsMain).ForEach(x => x.SetUnavailable("Можно выбрать только главные назначения"));
    }
}
