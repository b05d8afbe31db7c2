using Demands.Core.Data.DTO;

namespace Demands.Core.Data.Interfaces;

public interface ITagDataService
{
    Task<TagDataDTO> Get(Guid id);
    /// <summary>The tags of the document visible to the holders in scope.</summary>
    Task<List<TagDataDTO>> GetByDocument(Guid documentId, IEnumerable<Guid> holderScope = null);
    /// <summary>Distinct tag texts containing the term, visible to the holders in scope, except the excluded ones.</summary>
    Task<List<string>> Search(string term, IEnumerable<Guid> holderScope, IEnumerable<string> excludeValues, int skip, int count, CancellationToken ct);
}
