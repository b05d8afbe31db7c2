/*
 * Holds a contractor summary: id and names, an optional structured address alongside a ready-made
 * address string, optional contacts, and representatives.
 */
using System;
using System.Collections.Generic;

namespace Demands.Mobile.DTO.Documents.Contractors
{
    public class ContractorMobileDTO : MobileDTO
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string? ShortName { get; set; }

        public bool IsNew { get; set; }

        public ContractorAddressMobileDTO? Address { get; set; }

        public string? AddressDisplayString { get; set; }

        public List<ContractorContactMobileDTO>? Contacts { get; set; }

        /// <summary>
        /// Representatives has no initializer, so it stays null until assigned.
        /// </summary>
        public List<ContractorRepresentativeMobileDTO> Representatives { get; set; }
    }
}
