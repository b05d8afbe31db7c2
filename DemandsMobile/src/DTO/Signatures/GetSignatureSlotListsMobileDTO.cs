/*
 * Pairs a document id with a list of slot list types, left null until set.
 */
using System;
using System.Collections.Generic;

namespace Demands.Mobile.DTO.Signatures
{
    public class GetSignatureSlotListsMobileDTO
    {
        public Guid DocumentId { get; set; }

        public List<SignatureSlotListType> SignatureSlotListTypes { get; set; }
    }
}
