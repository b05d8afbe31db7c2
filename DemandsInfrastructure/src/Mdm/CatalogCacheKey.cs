/*
 * Record pairing an item's Id with its optional ModelId.
 */
namespace Demands.Infrastructure.Mdm;

public sealed record CatalogCacheKey(Guid Id, Guid? ModelId);
