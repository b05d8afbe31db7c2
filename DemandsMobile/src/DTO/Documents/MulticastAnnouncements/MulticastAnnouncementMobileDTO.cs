/*
 * An announcement document with receiving org units and an optional importance flag.
 */
using Demands.Mobile.DTO.Documents.DocumentMobileFields;
using Demands.Mobile.DTO.Employee;
using System.Collections.Generic;
namespace Demands.Mobile.DTO.Documents.MulticastAnnouncements
{
    public class MulticastAnnouncementMobileDTO : DocumentMobileDTO
    {
        /// <summary>
        /// Hides the inherited List&lt;string&gt; ReceiversOrgUnits, so code typed as
        /// DocumentMobileDTO reads the base list instead.
        /// </summary>
        [CustomField(MulticastAnnouncementMobileField.MulticastAnnouncementReceiversOrgUnits)]
        public List<OrgUnitMobileDTO> ReceiversOrgUnits { get; set; } = default!;
        [CustomField(MulticastAnnouncementMobileField.MulticastAnnouncementImportant)]
        public bool? IsImportant { get; set; }
    }
}
