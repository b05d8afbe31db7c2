using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Application.View
{
    /// <summary>
    /// Lists who implements a slot for the web client: the slot itself followed by the delegations
    /// still pending at the end of its chains (as the mobile API does).
    /// </summary>
    public class ImplementationViewService
    {
        public SignatureSlotViewDTO[] GetDetailedViewImplementors(Document document, ImplementationSlot slot, Profile profile)
            => slot
                .GetEndResponsiblesDelegations(false)
                .Select(x => x.ToSignatureSlotViewDTO())
                .Prepend(slot.ToSignatureSlotViewDTO())
                .ToArray();
    }
}
