using Demands.Tests.Web;

namespace Demands.Tests.Application;

[Collection(DemandsAppCollection.Name)]
public class AutocompleteTests(DemandsApp app)
{
    [Theory]
    [InlineData("EmployeeAutocompleteQuery", "кузн", "Кузнецова Мария")]
    [InlineData("EmployeeAutocompleteQuery", "repy", "Кузнецова Мария")] // typed in the Latin layout
    [InlineData("OrgUnitAutocompleteQuery", "архив", "Группа архива")]
    public async Task Term_FindsTheMatchingItemsOfTheOrganisation(string type, string term, string title)
    {
        var web = await ApplicationClient.SignIn(app, "sidorov");
        var result = await web.Post("api/v2/autocompletes/Get", new { type, term });
        Assert.Equal(title, (string)result["items"]!.Single()["title"]);
        Assert.False((bool)result["hasMoreItems"]);
    }
}
