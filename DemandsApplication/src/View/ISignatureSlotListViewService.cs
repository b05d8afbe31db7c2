using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;

namespace Demands.Application.View
{
    /// <summary>The signature slot lists of a document (approvement, acquaintance ...) for the web client.</summary>
    public interface ISignatureSlotListViewService
    {
        Task<Dictionary<SignatureSlotListType, List<BaseSignatureSlotViewDTO>>> GetLists(Guid documentId, IReadOnlyList<SignatureSlotListType> listTypes);

        /// <summary>The lists that are not empty for the profile.</summary>
        List<SignatureSlotListType> GetListTypes(Document document, Profile profile);
    }
}
