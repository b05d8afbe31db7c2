/*
 * Limits suggestions to appointments whose acquaintance on a document the current profile may
 * revoke. InitializeAsync loads the document and, when a profile id is given, switches the user's
 * operation profile. SetUnavailable then reads that cached document, so it relies on
 * initialization having run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Demands;
using Demands.Application.Autocompletes;
using Demands.Core;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Services;
using Demands.Services.Actions.Documents;

namespace Demands.Application.Autocompletes.Appointments;

public class DocumentRevokableAcquaintanceAutocompleteQuery : AppointmentAutocompleteQuery
{
    private IDocumentService DocumentApi => Service<IDocumentService>.GetInstance();

    public Guid DocumentId { get; set; }

    private Document Document { get; set; }

    public Guid ProfileId { get; set; }
    
    protected override void SetUnavailable(ICollection<AutocompleteItem<Appointment>> items)
    {
        base.SetUnavailable(items);
        
        var action = (IRevokeAcquaintanceDocumentAction)DocumentApi.GetActionFor<RevokeAcquaintanceDocumentCommand>(Document, Profile);
        // Owners of revokable slots go into a set, so each suggestion is checked by lookup; every
        // other appointment is marked unavailable.
        var revokableAppointments = action.GetRevokableSlots(Document, Profile).Select(x => x.Owner).ToHashSet();
        items.Where(x => !revokableAppointments.Contains(x.Value)).ForEach(x => x.SetUnavailable("Нельзя отозвать ознакомление"));
    }

    protected override async Task InitializeAsync()
    {
        Document = await DocumentApi.Get(DocumentId);
        // An empty Guid means no profile was requested, so the operation profile is left
        // unchanged.
        if (!ProfileId.Equals(Guid.Empty))
        {
            User.SetOperationProfile(ProfileId);
        }
    }
}
