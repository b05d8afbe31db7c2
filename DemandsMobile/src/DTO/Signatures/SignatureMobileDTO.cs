/*
 * Records one signature: its id, time, the signer's profile and a comment string.
 */
using Demands.Mobile.DTO.OrgStructure.Employee;
using System;

namespace Demands.Mobile.DTO.Signatures
{
    public class SignatureMobileDTO : MobileDTO
    {
        public Guid Id { get; set; }

        public DateTime Time { get; set; }

        public ProfileMobileDTO SignerProfile { get; set; }

        public string Comment { get; set; }
    }
}
