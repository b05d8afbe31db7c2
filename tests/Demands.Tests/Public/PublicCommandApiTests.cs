using System.Net.Http.Json;
using Demands.Services.Types.Factories;
using Demands.Tests.Application;
using Demands.Tests.Web;
using Newtonsoft.Json.Linq;

namespace Demands.Tests.Public;

/// <summary>A document made and read back through the public API's command endpoints.</summary>
[Collection(DemandsAppCollection.Name)]
public class PublicCommandApiTests(DemandsApp app)
{
    private const string Api = "public/api/v3/DocumentApiService/";

    [Fact]
    public async Task Document_IsCreatedFromItsBlank_AndReadBackWithItsHistory()
    {
        var http = (await ApplicationClient.SignIn(app, "sidorov", "public")).Http;

        var blank = await Read(await http.GetAsync($"{Api}GetBlank?documentTypeId={DemandTypeFactory.DocumentTypeId}"));
        Assert.Equal("CreateDemandCommandApiDTO", (string)blank["type"]);
        blank["title"] = "О закупке картриджей";
        blank["text"] = "Прошу закупить картриджи.";
        // The endpoint takes the command as a JSON string.
        await Read(await http.PostAsync($"{Api}ExecuteCommand", JsonContent.Create(blank.ToString())));
        var id = (Guid)blank["documentId"];

        var details = await Read(await http.GetAsync($"{Api}DocumentDetails?documentId={id}"));
        Assert.Equal("О закупке картриджей", (string)details["document"]!["title"]);

        var history = (JArray)await Read(await http.GetAsync($"{Api}GetHistory?documentId={id}"));
        Assert.Equal(["EditDemandCommandApiDTO", "CreateDemandCommandApiDTO"], history.Select(x => (string)x["commandType"]));
        Assert.Equal("О закупке картриджей", (string)history[0]["commandApiDTO"]!["title"]);
    }

    private static async Task<JToken> Read(HttpResponseMessage response)
    {
        var body = await response.Content.ReadAsStringAsync();
        Assert.True(response.IsSuccessStatusCode, $"{response.RequestMessage!.RequestUri}: {(int)response.StatusCode} {body}");
        return body.Length == 0 ? null : JToken.Parse(body);
    }
}
