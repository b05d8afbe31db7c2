/*
 * Describes a deadline postponement: the initiating profile, an optional new deadline, its state,
 * the deciding appointment and a comment.
 */
using Demands.Mobile.DTO.Employee;
using Demands.Mobile.DTO.OrgStructure.Employee;
using System;

namespace Demands.Mobile.DTO.Signatures.Implementations
{
    public class DeadlinePostponementMobileDTO : MobileDTO
    {
        public ProfileMobileDTO Initiator { get; set; }

        public DateTime? NewDeadline { get; set; }

        public DeadlinePostponementState State { get; set; }

        public AppointmentMobileDTO DecisionMaker { get; set; }

        public string Comment { get; set; }
    }
}
