/*
 * Keeps Attachment objects in the shared IMemoryCache, keyed by attachment id, so Get returns what
 * Add stored until the entry expires.
 */
using System;
using Demands.Core.Data.API;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Microsoft.Extensions.Caching.Memory;

namespace Demands.Services.Attachments;

public class AttachmentBufferCache
{
    private readonly IMemoryCache _cache;
    /// <summary>
    /// The expiration is sliding, so each successful Get restarts the 30-minute timer.
    /// </summary>
    private readonly TimeSpan _slidingExpiration = TimeSpan.FromMinutes(30);

    public AttachmentBufferCache(IMemoryCache cache)
    {
        _cache = cache;
    }

    internal Attachment Get(Guid attachmentId)
    {
        var key = GetCacheKey(attachmentId);

        // A miss returns null, and so does a value under the key that is not an Attachment.
        if (_cache.Get(key) is Attachment attachment)
        {
            return attachment;
        }

        return null;
    }

    internal void Add(Attachment attachment)
    {
        var key = GetCacheKey(attachment.Id);

        // Replaces any entry already stored for the same id.
        _cache.Set(key, attachment, new MemoryCacheEntryOptions { SlidingExpiration = _slidingExpiration });
    }

    private static string GetCacheKey(Guid attachmentId)
    {
        return $"DocumentAttachmentCache_{attachmentId}";
    }
}
