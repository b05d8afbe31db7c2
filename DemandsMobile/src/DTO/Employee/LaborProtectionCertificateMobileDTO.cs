/*
 * Holds a certificate's number and issue date, with an expiration date that may be null.
 */
using System;

namespace Demands.Mobile.DTO.Employee
{
    public class LaborProtectionCertificateMobileDTO : MobileDTO
    {
        public string Number { get; set; }

        public DateTime IssueDate { get; set; }

        public DateTime? ExpirationDate { get; set; }
    }
}
