/*
 * Holds one history entry that pairs a profile with a command object, the command type as text,
 * and a date.
 */
using Demands.Mobile.DTO.Command;
using Demands.Mobile.DTO.OrgStructure.Employee;
using System;

namespace Demands.Mobile.DTO
{
    public class CommandDocumentHistoryItemMobileDTO : MobileDTO
    {
        public ProfileMobileDTO Profile { get; set; }

        public DocumentCommandMobileDTO CommandMobileDTO { get; set; }

        public string CommandType { get; set; }

        public DateTime Date { get; set; }
    }
}
