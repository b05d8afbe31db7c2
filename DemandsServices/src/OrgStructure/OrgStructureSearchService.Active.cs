using Demands.Core.Model.Organization;
using OrgStructure.Search;
using Cyriren.SearchEngine;

namespace Demands.Services.OrgStructure;

public partial class OrgStructureSearchService
{
    /// <summary>
    /// Active appointments matching the term, those related to the holder first. Without a holder
    /// the current user's appointment is used; a holder unknown to the org structure ranks nothing.
    /// </summary>
    public async Task<List<Appointment>> SearchActiveAppointments(string term, Appointment holder)
    {
        if (holder is null)
            return await SearchAppointments(term);

        var modelHolder = Org.FindAppointment(holder.Id);
        if (modelHolder is not null)
            return await SearchActiveAppointments(term, modelHolder);

        var query = Query.Build(doc => doc.IsAppointment() & doc.AppointmentMeetsTerm(term));
        var view = OrgStructureToDomainAdapter.GetDemandsView(Org);

        return (await Org.GetSearchView().Index.GetSearchContext().RankedSearchDocuments(query, 0, int.MaxValue))
            .Select(x => view.Appointments[x.DocumentId]).ToList();
    }
}
