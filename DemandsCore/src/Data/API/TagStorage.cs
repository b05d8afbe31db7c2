using Demands.Core.Data.Extensions;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;

namespace Demands.Core.Data.API;

/// <summary>Reads document tags and queues their changes.</summary>
public static class TagStorage
{
    private static ITagDataService DataService => Service<ITagDataService>.GetInstance();

    /// <summary>The tag, or null when there is none with this id.</summary>
    public static async Task<Tag> Get(Guid id)
        => (await DataService.Get(id)).FromDataDTO();

    /// <summary>The tags of the document visible to the holders.</summary>
    public static async Task<List<Tag>> GetByDocument(Guid documentId, IEnumerable<Guid> holderScope)
        => (await DataService.GetByDocument(documentId, holderScope)).Select(x => x.FromDataDTO()).ToList();

    /// <summary>Distinct tag texts containing the term, visible to the holders, except the excluded ones.</summary>
    public static Task<List<string>> Search(string term, IEnumerable<Guid> holderScope, IEnumerable<string> excludeValues,
        int skip, int count, CancellationToken ct = default)
        => DataService.Search(term, holderScope, excludeValues ?? Enumerable.Empty<string>(), skip, count, ct);

    public static void Create(Tag tag)
    {
        ArgumentNullException.ThrowIfNull(tag);
        ChangeStorage.Create(tag.ToDataDTO());
    }

    public static void Delete(Tag tag)
    {
        ArgumentNullException.ThrowIfNull(tag);
        ChangeStorage.Delete(tag.ToDataDTO());
    }
}
