/*
 * Command input for one procuration's access receivers, holding a default set and the chosen set.
 * Both default to empty arrays rather than null.
 */
using System;
using System.Collections.Generic;
using Demands.Application.View.DTO.Employees;

namespace Demands.Application.View.DTO.Command
{
    public class UpdateAccessProcurationCommandViewDTO : CommandViewDTO
    {
        public Guid ProcurationId { get; set; }

        public IReadOnlyCollection<EmployeeDetailsViewDTO> DefaultAccessReceivers { get; set; } = Array.Empty<EmployeeDetailsViewDTO>();

        public IReadOnlyCollection<EmployeeDetailsViewDTO> AccessReceivers { get; set; } = Array.Empty<EmployeeDetailsViewDTO>();
    }
}
