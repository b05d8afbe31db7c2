using Demands.Core.Data.Extensions;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model.Discussion;

namespace Demands.Core.Data.API;

/// <summary>Reads stored discussion messages.</summary>
public static class DiscussionStorage
{
    private static IDiscussionDataService DataService => Service<IDiscussionDataService>.GetInstance();

    /// <summary>The messages with these ids, newest first; unknown ids are skipped.</summary>
    public static async Task<List<DiscussionMessage>> Get(IEnumerable<Guid> messagesIds)
        => (await DataService.Get(messagesIds)).Select(x => x.FromDataDTO()).ToList();
}
