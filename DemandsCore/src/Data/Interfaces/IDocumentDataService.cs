using Demands.Core.Data.DTO;

namespace Demands.Core.Data.Interfaces;

/// <summary>
/// Reads stored documents.
/// </summary>
public interface IDocumentDataService
{
    /// <summary>The document with tags, discussion and, for classified documents, access history and notification settings; null when not found.</summary>
    Task<DocumentDetailsDataDTO> GetDetails(Guid id);
    /// <summary>The document with history, diff snapshots, corrections and drafts; null when not found.</summary>
    Task<DocumentDataDTO> Get(Guid id);
    /// <summary>The document with this number, unless marked for deletion; null when not found.</summary>
    Task<DocumentDataDTO> GetByNumber(string documentNumber);
    Task<Guid?> GetIdByNumber(string documentNumber);
    Task<List<DocumentInfoDataDTO>> GetInfosByNumbers(IEnumerable<string> documentNumbers);
    /// <summary>The document as stored in the snapshot with this id.</summary>
    Task<DocumentDataDTO> GetSnapshot(Guid snapshotId);
}
