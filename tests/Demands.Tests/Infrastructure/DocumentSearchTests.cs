/*
 * Tests full-text document search against the shared search index, writing documents straight into
 * the index without storing them. Demand builds an active memo in memory for an author. Holders
 * gathers the holder ids of an employee's aggregated profiles, and Search runs the service-level
 * checks. The public-API test instead signs in over HTTP and posts a text token. Each test removes
 * its documents through Unindex in a finally block, so they are taken out even when an assertion
 * fails.
 */
using System.Net.Http.Json;
using System.Text.Json;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Search;
using Demands.Services;
using Demands.Services.Profiles;
using Demands.Services.Extensions;
using Demands.Services.Search;
using Demands.Services.Types;
using Demands.Services.Types.Factories;
using Demands.Tests.Web;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Tests.Infrastructure;

[Collection(DemandsAppCollection.Name)]
public class DocumentSearchTests(DemandsApp app)
{
    // sidorov and kuznetsova in the shipped organisation.
    private static readonly Guid SidorovId = Guid.Parse("0a000000-0000-4000-8000-0000000000cb");
    private static readonly Guid KuznetsovaId = Guid.Parse("0a000000-0000-4000-8000-0000000000cc");

    [Fact]
    public async Task IndexedDocuments_AreFoundByAWordOfTheirText_OnlyByTheirHolders()
    {
        await app.StartedAsync();
        var searchEngine = app.Services.GetRequiredService<ISearchEngine>();

        // Both documents share one author, so the one-word searches, not the holder filter, are
        // what tell them apart.
        var archive = Demand(SidorovId, "Передача дел в архив", "Опись дел за 2025 год");
        var purchase = Demand(SidorovId, "Закупка канцтоваров", "Бумага и папки");
        await searchEngine.Update(new DocumentDetails(archive));
        await searchEngine.Update(new DocumentDetails(purchase));
        try
        {
            await Search(archive, purchase);
        }
        finally
        {
            // The index is shared by the whole program: other tests' searches must not see these.
            await Unindex(archive);
            await Unindex(purchase);
        }
    }

    [Fact]
    public async Task PublicApiSearch_FindsTheCallersIndexedDocumentByAWord()
    {
        await app.StartedAsync();
        var searchEngine = app.Services.GetRequiredService<ISearchEngine>();
        var reconciliation = Demand(SidorovId, "Акт сверки с поставщиком", null);
        await searchEngine.Update(new DocumentDetails(reconciliation));
        try
        {
            async Task<List<Guid>> Search(string login)
            {
                var client = app.CreateClient();
                (await client.PostAsJsonAsync("butler/host/login", new { login, password = login })).EnsureSuccessStatusCode();
                var response = await client.PostAsJsonAsync("public/api/v3/DocumentApiService/Search", new
                {
                    tokens = new[] { new { definition = new { name = "Text" }, text = "сверки" } },
                    count = 100
                });
                Assert.True(response.IsSuccessStatusCode, await response.Content.ReadAsStringAsync());
                var items = await response.Content.ReadFromJsonAsync<JsonElement>();
                // The response body is a bare JSON array of list items, each carrying its id as a
                // string.
                return items.EnumerateArray().Select(x => Guid.Parse(x.GetProperty("id").GetString()!)).ToList();
            }

            // The same word is searched as the author and as an employee with no part in the
            // document; only the author's result may contain it.
            Assert.Contains(reconciliation.Id, await Search("sidorov"));
            Assert.DoesNotContain(reconciliation.Id, await Search("kuznetsova"));
        }
        finally
        {
            await Unindex(reconciliation);
        }
    }

    private async Task Search(Document archive, Document purchase)
    {
        var searchEngine = app.Services.GetRequiredService<ISearchEngine>();
        var search = app.Services.GetRequiredService<DocumentSearchService>();
        var tokens = app.Services.GetRequiredService<ITokenFactory>();
        var definitions = app.Services.GetRequiredService<TokenDefinitionProvider>();

        // Other tests index documents too: only these two count here.
        Task<List<DocumentListItem>> Find(Guid employeeId, string term) => FindBy(employeeId, tokens.CreateTextTokens(term));
        // The options take the employee's holder ids as the visibility filter and ask for at most
        // 100 hits from offset 0, newest by creation date first.
        async Task<List<DocumentListItem>> FindBy(Guid employeeId, IEnumerable<IToken> chips) => (await search.Search(
            new SearchOptions(Holders(employeeId), chips, definitions.Number,
                SortDirection.Descending, TokenSortField.DateCreate, 0, 100), CancellationToken.None))
            .Where(x => x.Id == archive.Id || x.Id == purchase.Id).ToList();

        var found = await Find(SidorovId, "архив");
        // Assert.Single both checks the count and returns the item, so the title, number and
        // author below are read from that one hit.
        Assert.Equal(archive.Id, Assert.Single(found).Id);
        Assert.Equal("Передача дел в архив", found[0].Title);
        Assert.Equal(archive.Number.ToString(), found[0].Number);
        Assert.Equal(SidorovId, found[0].Author?.Id);
        Assert.Equal(purchase.Id, Assert.Single(await Find(SidorovId, "канцтоваров")).Id);
        Assert.Empty(await Find(SidorovId, "отчёт"));
        // kuznetsova takes no part in either document.
        Assert.Empty(await Find(KuznetsovaId, "архив"));
        // Chips of one definition: «active, not a draft» finds both, «archived, not a draft» neither.
        var state = definitions.DocumentState;
        // A true third argument marks a chip as excluding its value, so this pair reads as active
        // and not draft; both test documents are active, giving a count of 2.
        Assert.Equal(2, (await FindBy(SidorovId, [tokens.Create(state, DocumentState.Active), tokens.Create(state, DocumentState.Draft, true)])).Count);
        Assert.Empty(await FindBy(SidorovId, [tokens.Create(state, DocumentState.Archived), tokens.Create(state, DocumentState.Draft, true)]));

        // An archived document drops out of every search.
        archive.State = DocumentState.Archived;
        // Only the changed document is indexed again; the purchase still matches afterwards, so
        // the drop applies to the one document alone.
        await searchEngine.Update(new DocumentDetails(archive));
        Assert.Empty(await Find(SidorovId, "архив"));
        Assert.Single(await Find(SidorovId, "канцтоваров"));
    }

    /// <summary>An archived document leaves the index.</summary>
    private Task Unindex(Document document)
    {
        document.State = DocumentState.Archived;
        return app.Services.GetRequiredService<ISearchEngine>().Update(new DocumentDetails(document));
    }

    private IEnumerable<Guid> Holders(Guid employeeId)
    {
        var employee = app.Services.GetRequiredService<IEmployeeService>().GetEmployee(employeeId);
        // Holders are flattened across all of the employee's aggregated profiles, so a document
        // held through any of them can be found.
        return app.Services.GetRequiredService<IProfileService>().GetMyAggregatedProfiles(employee).SelectMany(x => x.GetHolders()).ToList();
    }

    private Document Demand(Guid authorId, string title, string text)
    {
        var type = app.Services.GetRequiredService<IDocumentTypeProvider>().GetType(DemandTypeFactory.DocumentTypeId);
        var author = app.Services.GetRequiredService<IEmployeeService>().GetEmployee(authorId);
        var document = type.CreateEmptyDocument();
        document.Id = Guid.NewGuid();
        document.Type = type;
        // The series is the current year and month formatted as yyMM, with a random sequence
        // number from 1 to 99999, so repeated runs rarely produce the same number; the document
        // itself is never saved.
        document.Number = new DocumentNumber(DateTime.Today.ToString("yyMM"), Random.Shared.Next(1, 100000));
        document.Title = title;
        document.Text = text;
        document.State = DocumentState.Active;
        document.CreateDate = DateTime.Now;
        // The author's first profile is taken, whichever it is.
        document.AuthorProfile = app.Services.GetRequiredService<IProfileService>().GetMyProfiles(author).First();
        return document;
    }
}
