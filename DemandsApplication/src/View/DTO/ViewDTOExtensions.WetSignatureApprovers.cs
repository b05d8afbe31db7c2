/*
 * Two-way mapping for wet signature approvers. Both calls go through the same converter lookup,
 * which throws if no converter, or more than one, is registered for the pair.
 */
using Demands.Core;
using Demands.Core.Model.Documents;

namespace Demands.Application.View.DTO
{
    public static partial class ViewDTOExtensions{
        public static WetSignatureApprover FromViewDTO(this WetSignatureApproverViewDTO self)
        {
            return FromDTO<WetSignatureApprover, WetSignatureApproverViewDTO>(self);
        }

        public static WetSignatureApproverViewDTO ToViewDTO(this WetSignatureApprover self)
        {
            return ToDTO<WetSignatureApprover, WetSignatureApproverViewDTO>(self);
        }
    }
}
