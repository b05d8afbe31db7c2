/*
 * Describes a person representing a contractor: first and last name, optional middle name and
 * post, gender, and an optional list of contacts.
 */
using System.Collections.Generic;
using Demands.Mobile.DTO.Employee;

namespace Demands.Mobile.DTO.Documents.Contractors
{
    public class ContractorRepresentativeMobileDTO : MobileDTO
    {
        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string? MiddleName { get; set; }

        public string? Post { get; set; }

        public Gender Gender { get; set; }

        public List<ContractorContactMobileDTO>? Contacts { get; set; }
    }
}
