using System.Linq;
using System.Threading.Tasks;
using Demands.Core.Data.API;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Services;
using Demands.Services.Jobs;

namespace Demands.Application.View.CommandHandlers.Tags;

internal static class DocumentTagExtensions
{
    /// <summary>
    /// Stores the tags of <see cref="Document.Tags"/> that are not stored yet, leaving out a tag whose
    /// holder already has a stored one with the same text; the document's search tokens are then
    /// rebuilt.
    /// </summary>
    public static async Task UpdateTags(this IDocumentService self, Document document)
    {
        var stored = await TagStorage.GetByDocument(document.Id, null);
        var created = false;
        foreach (var tag in document.Tags)
        {
            if (stored.Any(x => x.Id == tag.Id || (x.HolderId == tag.HolderId && x.Text == tag.Text)))
                continue;
            TagStorage.Create(tag);
            stored.Add(tag);
            created = true;
        }

        if (!created)
            return;

        await ChangeStorage.SaveChangesAsync();
        PendingJobs.AddDocumentTokensChangedJob(document);
    }

    /// <summary>Adds the tag to the cached details of its document, when it was stored.</summary>
    public static async Task OnTagAdd(this DocumentCache self, Tag tag)
    {
        if (await TagStorage.Get(tag.Id) != null)
            await self.OnAddTag(tag);
    }
}
