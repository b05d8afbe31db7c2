// Stands in for OrgStructure (OrgStructure.Model.OrgGroups), the client library of the org-structure service, which no package registry serves.
using Cyriren.SearchEngine;
using OrgStructure.Search;

namespace OrgStructure.Model.OrgGroups;

/// <summary>
/// Org groups of the organisation. Changes are applied to the loaded organisation (and its search
/// view) only.
/// </summary>
public class OrgGroupCollection : EntityCollection<OrgGroup>
{
    internal OrgGroupCollection(Organization organization) : base(organization)
    {
    }

    public async Task Create(OrgGroup orgGroup)
    {
        if (Contains(orgGroup.Id))
            throw new InvalidOperationException($"Org group {orgGroup.Id} already exists");
        Put(orgGroup);
        await IndexAsync(orgGroup);
    }

    public async Task Edit(OrgGroup orgGroup)
    {
        Put(orgGroup);
        await IndexAsync(orgGroup);
    }

    public async Task Delete(OrgGroup orgGroup)
    {
        RemoveById(orgGroup.Id);
        if (Organization.SearchView != null)
            await Organization.SearchView.Index.RemoveDocument(orgGroup.Id);
    }

    /// <summary>
    /// Groups whose name or description contains the term (case-insensitive), ordered by name, paged
    /// by <see cref="SearchOrgGroupsRequest.Skip"/> and <see cref="SearchOrgGroupsRequest.Count"/>.
    /// </summary>
    public Task<IReadOnlyList<OrgGroup>> Search(SearchOrgGroupsRequest request)
    {
        var term = request.Term?.Trim() ?? string.Empty;
        IReadOnlyList<OrgGroup> result = this
            .Where(x => term.Length == 0
                        || x.Name?.Contains(term, StringComparison.CurrentCultureIgnoreCase) == true
                        || x.Description?.Contains(term, StringComparison.CurrentCultureIgnoreCase) == true)
            .OrderBy(x => x.Name, StringComparer.CurrentCultureIgnoreCase)
            .Skip(Math.Max(request.Skip, 0))
            .Take(request.Count > 0 ? request.Count : int.MaxValue)
            .ToList();
        return Task.FromResult(result);
    }

    /// <summary>
    /// Runs every component's query on the search view and sorts what matches into people, units
    /// and appointments.
    /// </summary>
    public async Task<OrgGroupComposition> GetComposition(IEnumerable<OrgGroupComponent> components, CancellationToken ct)
    {
        var context = Organization.GetSearchView().Index.GetSearchContext();
        var people = new Dictionary<Guid, Person>();
        var orgUnits = new Dictionary<Guid, OrgUnit>();
        var appointments = new Dictionary<Guid, Appointment>();

        foreach (var component in components)
        {
            var found = await context.SearchDocuments(new SearchDocumentsRequest
            {
                SearchQuery = component.Query,
                StartIndex = 0,
                Count = int.MaxValue,
                TokensToReturn = [OrgStructureSearchTokens.Item]
            }, ct);

            foreach (var entry in found)
            {
                switch (entry.GetTokenEnumValue<OrgStructureItem>(OrgStructureSearchTokens.Item))
                {
                    case OrgStructureItem.Person when Organization.People.GetOrDefault(entry.DocumentId) is { } person:
                        people[person.Id] = person;
                        break;
                    case OrgStructureItem.OrgUnit when Organization.OrgUnits.GetOrDefault(entry.DocumentId) is { } orgUnit:
                        orgUnits[orgUnit.Id] = orgUnit;
                        break;
                    case OrgStructureItem.Appointment when Organization.FindAppointment(entry.DocumentId) is { } appointment:
                        appointments[appointment.Id] = appointment;
                        break;
                }
            }
        }

        return new OrgGroupComposition { People = people, OrgUnits = orgUnits, Appointments = appointments };
    }

    private async Task IndexAsync(OrgGroup orgGroup)
    {
        if (Organization.SearchView != null)
            await Organization.SearchView.Index.PutDocument(OrgSearchDocument.Of(orgGroup));
    }
}
