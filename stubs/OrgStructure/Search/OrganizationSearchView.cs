// Stands in for OrgStructure (OrgStructure.Search), the client library of the org-structure service, which no package registry serves.
using Cyriren.SearchEngine;
using OrgStructure.Model;

namespace OrgStructure.Search;

/// <summary>
/// The organisation's search view: an in-memory index with one document per unit, person, current
/// appointment and org group (see <see cref="OrgStructureSearchTokens"/> for their tokens).
/// </summary>
public class OrganizationSearchView
{
    private OrganizationSearchView(ISearchIndex index)
    {
        Index = index;
    }

    public ISearchIndex Index { get; }

    internal static async Task<OrganizationSearchView> BuildAsync(Organization organization, CancellationToken ct)
    {
        // A definition instance per load gives every organisation state an index of its own.
        var definition = SearchEngine
            .DeclareIndex("OrgStructureSearchView")
            .VersionNumber(1)
            .Document(new OrgSearchDocumentDefinition())
            .BuildIndexDefinition();

        var index = await SearchEngine.Providers.GetInMemoryProvider().SetupIndex(definition, ct);

        var documents = organization.OrgUnits.Where(x => !x.IsDeleted).Select(OrgSearchDocument.Of)
            .Concat(organization.People.Select(OrgSearchDocument.Of))
            .Concat(organization.Appointments.Where(x => x.IsActive()).Select(OrgSearchDocument.Of))
            .Concat(organization.OrgGroups.Where(x => !x.IsDeleted).Select(OrgSearchDocument.Of))
            .ToList();
        await index.PutDocuments(documents);

        return new OrganizationSearchView(index);
    }
}
