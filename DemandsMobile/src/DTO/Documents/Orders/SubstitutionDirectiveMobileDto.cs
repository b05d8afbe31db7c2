/*
 * A directive carrying substitution data: period, absentee, substitutes and arrangement, tagged
 * with the same four keys as SubstitutionOrderMobileDto.
 */
using Demands.Mobile.DTO.Documents.DocumentMobileFields;
using Demands.Mobile.DTO.Employee;
using System.Collections.Generic;
namespace Demands.Mobile.DTO.Documents.Orders
{
    /// <summary>
    /// Inherits Form from DirectiveMobileDto, which the substitution order lacks; each added
    /// property starts null.
    /// </summary>
    public class SubstitutionDirectiveMobileDto : DirectiveMobileDto
    {
        [CustomField(OrderMobileField.SubstitutionPeriod)]
        public PeriodMobileDTO SubstitutionPeriod { get; set; } = default!;
        [CustomField(OrderMobileField.Absentee)]
        public AppointmentMobileDTO Absentee { get; set; } = default!;
        [CustomField(OrderMobileField.Substitutes)]
        public List<AppointmentMobileDTO> Substitutes { get; set; } = default!;
        [CustomField(OrderMobileField.Arrangement)]
        public SubstitutionArrangementMobileDTO Arrangement { get; set; } = default!;
    }
}
