/*
 * Exercises the declension proposal API as the ivanov login. Propose asks for the six case forms
 * of a text of a given type (Person, Phrase or ShortName) and maps the JSON onto the Proposal
 * record. The cases cover full names of both genders, a name whose surname must stay undeclined,
 * phrases declined by the engine or by correction rules, and short names where only the surname
 * changes. A last case saves a correction, which then takes the place of the computed forms.
 */
using System.Net.Http.Json;
using Demands.Core.Model;
using Demands.Tests.Web;

namespace Demands.Tests.Infrastructure;

[Collection(DemandsAppCollection.Name)]
public class DeclensionTests(DemandsApp app)
{
    /// <summary>
    /// The property names match the JSON fields regardless of case, because GetFromJsonAsync uses
    /// the web defaults of System.Text.Json.
    /// </summary>
    private record Proposal(string Nominative, string Genitive, string Dative, string Accusative, string Instrumental, string Prepositional);

    private async Task<HttpClient> SignInAsAdmin()
    {
        await app.StartedAsync();
        var client = app.CreateClient();
        (await client.PostAsJsonAsync("butler/host/login", new { login = "ivanov", password = "ivanov" })).EnsureSuccessStatusCode();
        return client;
    }

    /// <summary>
    /// The text is escaped because names hold spaces, dots and Cyrillic letters; the text type goes
    /// in the query by its name.
    /// </summary>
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

        // The patronymic tells the gender: a feminine surname ending in a consonant does not decline.
        var undeclined = await Propose(client, "Person", "Шевчук Ольга Ивановна");
        // Every oblique case must keep the surname exactly as typed, followed by a space; only the
        // first name and the patronymic change.
        Assert.All(new[] { undeclined.Genitive, undeclined.Dative, undeclined.Accusative, undeclined.Instrumental, undeclined.Prepositional },
            x => Assert.StartsWith("Шевчук ", x));
        Assert.Equal("Шевчук Ольге Ивановне", undeclined.Dative);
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
        // A feminine surname ending in a consonant does not decline; with no patronymic to tell
        // the gender, the engine guesses it from the surname alone and declines it as a masculine one.
        const string name = "Шевчук Ольга";
        // Asserting the masculine form first shows that the saved correction below changes the
        // outcome rather than merely confirming it.
        Assert.Equal("Шевчука Ольги", (await Propose(client, "Person", name)).Genitive);

        // Here the text type is sent as its enum number, while the proposal query takes its name;
        // the nominative equals the text proposed before and after, so the correction applies to
        // that same input.
        var saved = await client.PostAsJsonAsync("api/v2/declension/SaveCorrection", new
        {
            textType = (int)TextType.Person, nominative = name, genitive = "Шевчук Ольги", dative = "Шевчук Ольге",
            accusative = "Шевчук Ольгу", instrumental = "Шевчук Ольгой", prepositional = "Шевчук Ольге"
        });
        saved.EnsureSuccessStatusCode();

        var proposal = await Propose(client, "Person", name);
        Assert.Equal("Шевчук Ольги", proposal.Genitive);
        Assert.Equal("Шевчук Ольгой", proposal.Instrumental);
    }
}
