/*
 * Internal result of parsing a procuration: the procuration itself and the employees who get
 * access by default.
 */
using System.Collections.Generic;
using Demands.Application.View.DTO.Employees;
using Demands.Application.View.DTO.Settings;

namespace Demands.Application.View.DTO;
    
internal sealed class ParseProcurationResultViewDTO
{
    public ProcurationViewDTO Procuration { get; set; }

    /// <summary>
    /// No default, so it is null until assigned.
    /// </summary>
    public IReadOnlyCollection<EmployeeDetailsViewDTO> DefaultAccessReceivers { get; set; }
}
