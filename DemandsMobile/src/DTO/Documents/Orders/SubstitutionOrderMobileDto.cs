/*
 * A substitution order carrying period, absentee, substitutes and arrangement, tagged with the
 * same keys as SubstitutionDirectiveMobileDto.
 */
using Demands.Mobile.DTO.Documents.DocumentMobileFields;
using Demands.Mobile.DTO.Employee;
using System.Collections.Generic;
namespace Demands.Mobile.DTO.Documents.Orders
{
    /// <summary>
    /// Derives directly from OrderMobileDTO, so it has no directive Form; the four added properties
    /// start null.
    /// </summary>
    public class SubstitutionOrderMobileDto : OrderMobileDTO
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
