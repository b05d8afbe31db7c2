/*
 * Describes the delegation behind a document command: who granted it, which profile received it,
 * and when it was granted.
 */
using System;
using Demands.Mobile.DTO.Employee;
using Demands.Mobile.DTO.OrgStructure.Employee;

namespace Demands.Mobile.DTO.Command
{
    public class DocumentCommandDelegationMobileDTO
    {
        public AppointmentMobileDTO Granter { get; set; }

        public ProfileMobileDTO ReceiverProfile { get; set; }

        public DateTime GrantTime { get; set; }
    }
}
