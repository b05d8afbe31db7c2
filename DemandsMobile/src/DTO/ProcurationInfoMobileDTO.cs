/*
 * Describes one procuration: id, internal number, issue date, the granting organization and
 * employee, and the proxy employee.
 */
using Demands.Mobile.DTO.Employee;
using Demands.Mobile.DTO.User;
using System;

namespace Demands.Mobile.DTO
{
    public class ProcurationInfoMobileDTO : MobileDTO
    {
        public Guid Id { get; set; }

        public string InternalNumber { get; set; }

        public DateTime IssueDate { get; set; }

        /// <summary>
        /// Expiration, revocation and deactivation values are nullable and stay null when not set.
        /// </summary>
        public DateTime? ExpirationDate { get; set; }

        public DateTime? RevocationDate { get; set; }

        public DateTime? DeactivationTime { get; set; }

        public OrgUnitMobileDTO GranterOrganization { get; set; }

        public EmployeeMobileDTO Granter { get; set; }

        public EmployeeMobileDTO Proxy { get; set; }
    }
}
