/*
 * Tests a memo's discussion across the public, mobile and web APIs. Each test builds a new memo
 * through DiscussedMemo. The author sends it and posts the first message through the public v3
 * API, and the recipient replies through the mobile library. The tests then read the messages back
 * on both APIs, mark them as read on the web and on mobile, and delete one through web v2
 * commands. Web v2 requests give the request name both in the query string and in the body.
 */
using Demands.Mobile;
using Demands.Mobile.DTO.Discussion;
using Demands.Tests.Application;

namespace Demands.Tests.Web;

/// <summary>
/// The discussion of a memo kuznetsova sent to smirnov (her chief sidorov approves it first):
/// she writes through the public API, sidorov through the mobile app.
/// </summary>
[Collection(DemandsAppCollection.Name)]
public class DiscussionTests(DemandsApp app)
{
    /// <summary>
    /// Prefix of the public API routes.
    /// </summary>
    private const string Public = "public/api/v3/";

    [Fact]
    public async Task PublicAndMobileMessages_ReadBackInOrder_OnBothApis()
    {
        // A new memo each time, so counts and states are not shared with other tests.
        var (memo, kuznetsova, sidorov, _) = await DiscussedMemo();

        var publicMessages = await kuznetsova.Post($"{Public}DiscussionClientApiService/Search", new { documentId = memo, count = 10 });
        // Messages come back newest first: the reply before the message that opened the
        // discussion.
        Assert.Equal(["Согласовано", "Прошу согласовать"], publicMessages.Select(x => (string)x["text"]));
        // The mobile search must give the same texts in the same order as the public one.
        var mobileMessages = await sidorov.Discussions.Search(new DiscussionSearchOptionsMobileDTO { DocumentId = memo, Count = 10 });
        Assert.Equal(["Согласовано", "Прошу согласовать"], mobileMessages.Messages.Select(x => x.Text));
    }

    [Fact]
    public async Task MarkingAsRead_OnWebAndMobile_DropsTheUnreadCount()
    {
        var (memo, _, sidorov, messages) = await DiscussedMemo();
        var web = await ApplicationClient.SignIn(app, "sidorov");
        // The v2 queries need the profile id; the test expects the user to have exactly one
        // aggregated profile.
        var profileId = (await sidorov.Users.Get()).AggregatedProfiles.Single().Id;
        var unread = $"api/v2/user/ExecuteQuery?requestName=CountOfUnreadDiscussionQueryViewDTO&documentId={memo}&profileId={profileId}";
        // Of the two messages, one counts as unread for the recipient before anything is marked.
        Assert.Equal(1, (int)await web.Get(unread));

        const string markAsRead = "MarkAsReadDiscussionCommandViewDTO";
        // Both ids are passed; the count then drops to zero.
        await web.Post($"api/v2/user/ExecuteCommand?requestName={markAsRead}", new { requestName = markAsRead, documentId = memo, profileId, messagesIds = messages });
        Assert.Equal(0, (int)await web.Get(unread));

        var kuznetsova = await app.Mobile("kuznetsova");
        // The author marks the same ids through the mobile API, separately from the recipient's
        // marking on the web.
        await kuznetsova.Discussions.MarkAsRead(new MarkDiscussionMessagesAsReadMobileDTO { DocumentId = memo, MessagesIds = messages });
        var read = (await kuznetsova.Discussions.Search(new DiscussionSearchOptionsMobileDTO { DocumentId = memo, Count = 10 })).Messages;
        // Each message in her search is read by her, and each has exactly one receiver.
        Assert.All(read, x => Assert.True(x.IsReadByMyself));
        Assert.All(read, x => Assert.Single(x.Receivers));
    }

    [Fact]
    public async Task DeletedMessage_OffersNoEdit()
    {
        var (memo, _, sidorov, messages) = await DiscussedMemo();
        var web = await ApplicationClient.SignIn(app, "sidorov");
        var profileId = (await sidorov.Users.Get()).AggregatedProfiles.Single().Id;

        const string delete = "DeleteDiscussionMessageCommandViewDTO";
        // messages[1] is the recipient's own reply, so he is deleting his own message.
        await web.Post($"api/v2/user/ExecuteCommand?requestName={delete}", new { requestName = delete, profileId, messageId = messages[1] });
        const string search = "SearchDiscussionQueryViewDTO";
        var found = await web.Post($"api/v2/user/ExecuteQuery?requestName={search}", new { requestName = search, profileId, documentId = memo, count = 10 });
        // The deleted message is still listed, found by its id.
        var deleted = found["messages"]!.Single(x => (Guid)x["id"] == messages[1]);
        // A deleted message carries no edit command in the view.
        Assert.Null(deleted["editDiscussionMessageCommand"]);
    }

    /// <summary>The sent memo with a message of each, kuznetsova's public client, sidorov's mobile one, the messages' ids.</summary>
    private async Task<(Guid, ApplicationClient, DemandsClientMobileService, List<Guid>)> DiscussedMemo()
    {
        // The third argument signs her in for the public API.
        var kuznetsova = await ApplicationClient.SignIn(app, "kuznetsova", "public");
        var memo = await kuznetsova.SendDemand("О графике отпусков");

        var first = Guid.NewGuid();
        // The client picks the first message's id, so the returned list can name it without
        // reading it from the response.
        var sent = await kuznetsova.Post($"{Public}DiscussionClientApiService/Send", new { id = first, documentId = memo, text = "Прошу согласовать" });
        Assert.Equal(memo, (Guid)sent["documentId"]);
        var sidorov = await app.Mobile("sidorov");
        var profileId = (await sidorov.Users.Get()).AggregatedProfiles.Single().Id;
        // The reply's id comes from the server's answer.
        var second = await sidorov.Discussions.SendMessage(new DiscussionMessageMobileDTO { Id = Guid.NewGuid(), DocumentId = memo, ProfileId = profileId, Text = "Согласовано" });
        return (memo, kuznetsova, sidorov, [first, second.Id]);
    }
}
