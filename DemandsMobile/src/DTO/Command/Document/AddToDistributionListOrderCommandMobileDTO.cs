/*
 * Adds members to a distribution list and holds the new members apart from the existing ones.
 */
using System.Collections.Generic;
using Demands.Mobile.DTO.Employee;

namespace Demands.Mobile.DTO.Command.Document
{
    public class AddToDistributionListOrderCommandMobileDTO : DocumentCommandMobileDTO
    {
        public override string CommandTypeName => "AddToDistributionListOrderCommand";

        /// <summary>
        /// Both lists use property initializers, so each starts empty on every construction.
        /// </summary>
        public List<AppointmentMobileDTO> Members { get; set; } = new List<AppointmentMobileDTO>();

        public List<AppointmentMobileDTO> ExistingMembers { get; set; } = new List<AppointmentMobileDTO>();
    }
}
