/*
 * Checks the autocomplete endpoint of the web API and its mobile counterpart. Each case signs a
 * user in through ApplicationClient, posts a query type name with a search term, and reads the
 * matching item's title from the loose JSON reply. The document-type case then repeats the query
 * through the typed mobile client, using a local query DTO with no members of its own.
 */
using Demands.Mobile.Common.Extensions;
using Demands.Mobile.DTO.Autocompletes;
using Demands.Mobile.DTO.Documents;
using Demands.Tests.Web;

namespace Demands.Tests.Application;

[Collection(DemandsAppCollection.Name)]
public class AutocompleteTests(DemandsApp app)
{
    [Theory]
    [InlineData("EmployeeAutocompleteQuery", "кузн", "Кузнецова Мария")]
    [InlineData("EmployeeAutocompleteQuery", "repy", "Кузнецова Мария")] // typed in the Latin layout
    [InlineData("OrgUnitAutocompleteQuery", "архив", "Группа архива")]
    // The shipped contractors file, found by the name without its legal form.
    [InlineData("ContractorAutocompleteQuery", "Ромашка", "Общество с ограниченной ответственностью «Ромашка»")]
    public async Task Term_FindsTheMatchingItems(string type, string term, string title)
    {
        var web = await ApplicationClient.SignIn(app, "sidorov");
        var result = await web.Post("api/v2/autocompletes/Get", new { type, term });
        // Single throws on zero or several items, so each term must match exactly one item in the
        // shipped data; a false hasMoreItems confirms that no further page is held back.
        Assert.Equal(title, (string)result["items"]!.Single()["title"]);
        Assert.False((bool)result["hasMoreItems"]);
    }

    [Fact]
    public async Task DocumentTypeTerm_GivesTheTypeWithItsTitle_OnWebAndMobile()
    {
        var web = await ApplicationClient.SignIn(app, "sidorov");
        var item = (await web.Post("api/v2/autocompletes/Get", new { type = "DocumentTypeAutocompleteQuery", term = "записка" }))["items"]!.Single();
        Assert.Equal("Служебная записка", (string)item["title"]);
        Assert.Equal("Служебная записка", (string)item["value"]!["name"]);

        var mobile = await app.Mobile("sidorov");
        var result = await mobile.Autocompletes.Get<DocumentTypeMobileDTO>(new DocumentTypeAutocompleteQueryMobileDTO { Term = "записка" });
        Assert.Equal("Служебная записка", result.Items.Single().Value.Name);
    }

    /// <summary>The mobile query of document types (its type name is the server's query name).</summary>
    private class DocumentTypeAutocompleteQueryMobileDTO : AutocompleteQueryMobileDTO;
}
