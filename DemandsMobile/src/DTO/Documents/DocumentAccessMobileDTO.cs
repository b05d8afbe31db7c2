/*
 * Holds a document's access receivers; Receivers starts as an empty array, not null, until set.
 */
using System;
using System.Collections.Generic;

namespace Demands.Mobile.DTO.Documents
{
    public class DocumentAccessMobileDTO : MobileDTO
    {
        public IReadOnlyCollection<DocumentAccessReceiverMobileDTO> Receivers { get; set; } = Array.Empty<DocumentAccessReceiverMobileDTO>();
    }
}
