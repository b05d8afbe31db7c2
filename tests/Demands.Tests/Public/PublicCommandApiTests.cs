/*
 * Drives the public v3 document API over HTTP. A blank from GetBlank is filled in and posted back
 * to ExecuteCommand as a JSON string, and DocumentDetails, GetHistory and GetDetails then read the
 * result. The acceptance itself goes through the tablet client as sidorov, so the public API is
 * checked only for what it reports afterwards. Read fails the test with URL, status and body on
 * any unsuccessful response, and turns the body into a JToken.
 */
using System.Net.Http.Json;
using Demands.Services.Types.Factories;
using Demands.Tablet.DTO.Command.Document;
using Demands.Tests.Application;
using Demands.Tests.Web;
using Newtonsoft.Json.Linq;

namespace Demands.Tests.Public;

/// <summary>
/// A document made and read back through the public API's command endpoints; kuznetsova's memo to
/// ivanov, once her chief sidorov accepts it on the tablet, shows his signature.
/// </summary>
[Collection(DemandsAppCollection.Name)]
public class PublicCommandApiTests(DemandsApp app)
{
    private const string Api = "public/api/v3/DocumentApiService/";

    [Fact]
    public async Task Document_IsCreatedFromItsBlank_AndReadBackWithItsHistoryAndSignature()
    {
        var http = (await ApplicationClient.SignIn(app, "kuznetsova", "public")).Http;

        // The blank already carries a documentId, which is read after posting, so the new
        // document's id needs no parsing of the ExecuteCommand reply.
        var blank = await Read(await http.GetAsync($"{Api}GetBlank?documentTypeId={DemandTypeFactory.DocumentTypeId}"));
        Assert.Equal("CreateDemandCommandApiDTO", (string)blank["type"]);
        blank["title"] = "О закупке картриджей";
        blank["text"] = "Прошу закупить картриджи.";
        blank["receivers"] = new JArray(new JObject { ["id"] = "0a000000-0000-4000-8000-00000000012d" }); // ivanov
        // The endpoint takes the command as a JSON string.
        await Read(await http.PostAsync($"{Api}ExecuteCommand", JsonContent.Create(blank.ToString())));
        var id = (Guid)blank["documentId"];

        var details = await Read(await http.GetAsync($"{Api}DocumentDetails?documentId={id}"));
        Assert.Equal("О закупке картриджей", (string)details["document"]!["title"]);

        var history = (JArray)await Read(await http.GetAsync($"{Api}GetHistory?documentId={id}"));
        // History comes newest first: the edit entry, which holds the title, precedes the
        // creation.
        Assert.Equal(["EditDemandCommandApiDTO", "CreateDemandCommandApiDTO"], history.Select(x => (string)x["commandType"]));
        Assert.Equal("О закупке картриджей", (string)history[0]["commandApiDTO"]!["title"]);

        // Sending to approvement is what offers sidorov exactly one accept command on the tablet.
        await Read(await http.PostAsync($"{Api}ExecuteCommand", JsonContent.Create(new JObject { ["type"] = "SendToApprovementDemandCommandApiDTO", ["documentId"] = id }.ToString())));
        var sidorov = await app.Tablet("sidorov");
        var accept = (await sidorov.Documents.Get(id)).Commands.OfType<AcceptDemandCommandTabletDTO>().Single();
        accept.Comment = "Оплату согласую";
        await sidorov.Documents.ExecuteCommand(accept);
        // The tablet acceptance shows here as the first inner approvement's signature, with its
        // comment and the signer's last name.
        details = await Read(await http.GetAsync($"{Api}GetDetails?documentId={id}"));
        Assert.Equal("Служебная записка", (string)details["document"]!["documentType"]!["name"]);
        var signature = details["innerApprovement"]![0]!["signature"]!;
        Assert.Equal("Оплату согласую", (string)signature["comment"]);
        Assert.Equal("Сидоров", (string)signature["signerProfile"]!["realEmployee"]!["lastName"]);
    }

    private static async Task<JToken> Read(HttpResponseMessage response)
    {
        var body = await response.Content.ReadAsStringAsync();
        Assert.True(response.IsSuccessStatusCode, $"{response.RequestMessage!.RequestUri}: {(int)response.StatusCode} {body}");
        // An empty body yields null instead of a parse error, for calls whose result is ignored.
        return body.Length == 0 ? null : JToken.Parse(body);
    }
}
