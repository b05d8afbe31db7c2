using System.Net.Http.Json;
using Demands.Core.Model;
using Demands.Tests.Web;

namespace Demands.Tests.Infrastructure;

[Collection(DemandsAppCollection.Name)]
public class DeclensionTests(DemandsApp app)
{
    private record Proposal(string Nominative, string Genitive, string Dative, string Accusative, string Instrumental, string Prepositional);

    private async Task<HttpClient> SignInAsAdmin()
    {
        await app.StartedAsync();
        var client = app.CreateClient();
        (await client.PostAsJsonAsync("butler/host/login", new { login = "ivanov", password = "ivanov" })).EnsureSuccessStatusCode();
        return client;
    }

    private static Task<Proposal> Propose(HttpClient client, string textType, string text) =>
        client.GetFromJsonAsync<Proposal>($"api/v2/declension/GetProposal?textType={textType}&text={Uri.EscapeDataString(text)}");

    [Fact]
    public async Task Proposal_DeclinesEachPartOfAFullName_MasculineAndFeminine()
    {
        var client = await SignInAsAdmin();

        var male = await Propose(client, "Person", "Иванов Иван Иванович");
        Assert.Equal("Иванова Ивана Ивановича", male.Genitive);
        Assert.Equal("Иванову Ивану Ивановичу", male.Dative);
        Assert.Equal("Ивановым Иваном Ивановичем", male.Instrumental);

        var female = await Propose(client, "Person", "Петрова Анна Сергеевна");
        Assert.Equal("Петровой Анны Сергеевны", female.Genitive);
        Assert.Equal("Петровой Анне Сергеевне", female.Dative);
        Assert.Equal("Петрову Анну Сергеевну", female.Accusative);
    }

    [Fact]
    public async Task Proposal_DeclinesPhrasesByEngineAndRules_AndOnlyTheShortNamesLastName()
    {
        var client = await SignInAsAdmin();

        var post = await Propose(client, "Phrase", "главный бухгалтер");
        Assert.Equal("главного бухгалтера", post.Genitive);
        Assert.Equal("главному бухгалтеру", post.Dative);
        // A phrase the engine leaves as it is gets its form from the correction rules.
        Assert.Equal("Министерства финансов", (await Propose(client, "Phrase", "Министерство финансов")).Genitive);

        var shortName = await Propose(client, "ShortName", "Кузнецова А.В.");
        Assert.Equal("Кузнецовой А.В.", shortName.Genitive);
    }

    [Fact]
    public async Task SavedCorrection_WinsOverTheRules()
    {
        var client = await SignInAsAdmin();
        // A feminine surname ending in a consonant does not decline; the engine, given no gender,
        // guesses it from the surname alone and declines it as a masculine one ("Шевчука").
        const string name = "Шевчук Ольга Петровна";

        var saved = await client.PostAsJsonAsync("api/v2/declension/SaveCorrection", new
        {
            textType = (int)TextType.Person, nominative = name, genitive = "Шевчук Ольги Петровны", dative = "Шевчук Ольге Петровне",
            accusative = "Шевчук Ольгу Петровну", instrumental = "Шевчук Ольгой Петровной", prepositional = "Шевчук Ольге Петровне"
        });
        saved.EnsureSuccessStatusCode();

        var proposal = await Propose(client, "Person", name);
        Assert.Equal("Шевчук Ольги Петровны", proposal.Genitive);
        Assert.Equal("Шевчук Ольгой Петровной", proposal.Instrumental);
    }
}
