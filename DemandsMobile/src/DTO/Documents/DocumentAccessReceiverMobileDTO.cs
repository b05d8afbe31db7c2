/*
 * Pairs one receiver's employee details with subtitle strings; Subtitles defaults to an empty
 * array rather than null.
 */
using Demands.Mobile.DTO.Employee;
using System;
using System.Collections.Generic;

namespace Demands.Mobile.DTO.Documents
{
    public class DocumentAccessReceiverMobileDTO : MobileDTO
    {
        public EmployeeDetailsMobileDTO Employee { get; set; }

        public IReadOnlyCollection<string> Subtitles { get; set; } = Array.Empty<string>();
    }
}
