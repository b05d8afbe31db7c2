namespace Demands.Infrastructure.Public.Legacy;

/// <summary>
/// Writes to document history items kept in their legacy form; the writes are queued as changes.
/// </summary>
public interface ILegacyDocumentHistoryItemStorage
{
}
