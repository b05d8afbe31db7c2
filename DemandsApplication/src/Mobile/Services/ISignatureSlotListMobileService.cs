/*
 * Supplies signature slot lists for mobile clients: GetListTypes chooses list types for a document
 * and profile, GetList builds one list typed to a slot DTO subclass, and GetLists fetches several
 * lists by document id asynchronously, keyed by type.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Mobile.DTO.Signatures;

namespace Demands.Application.Mobile.Services
{
    public interface ISignatureSlotListMobileService
    {
        Task<Dictionary<SignatureSlotListType, List<BaseSignatureSlotMobileDTO>>> GetLists(System.Guid documentId, IReadOnlyList<SignatureSlotListType> listTypes);
        
        List<SignatureSlotListType> GetListTypes(Document document, Profile profile);
        
        List<TSignatureSlot> GetList<TSignatureSlot>(Document document, Profile profile, SignatureSlotListType listType)
            where TSignatureSlot: BaseSignatureSlotMobileDTO;
    }
}
