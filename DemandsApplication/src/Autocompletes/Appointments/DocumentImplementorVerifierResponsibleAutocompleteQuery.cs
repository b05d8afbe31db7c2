/*
 * Declares an appointment autocomplete query that adds nothing to its base, so its source items
 * and availability rules are all inherited.
 */
using Demands;
using Demands.Application.Autocompletes;
using Demands.Core;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Organization;
using Demands.Services;
using Demands.Services.Actions.Documents;

namespace Demands.Application.Autocompletes.Appointments;

public class DocumentImplementorVerifierResponsibleAutocompleteQuery : AppointmentAutocompleteQuery
{
   
}
