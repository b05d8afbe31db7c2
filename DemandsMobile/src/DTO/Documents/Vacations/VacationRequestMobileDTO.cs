/*
 * A vacation request: period, excluded dates, and a list of allocations tagged with the plural
 * VacationAllocations key; unlike the vacation order, it has no work year period.
 */
using Demands.Mobile.DTO.Documents.DocumentMobileFields;
namespace Demands.Mobile.DTO.Documents.Vacations
{
    using System;
    using System.Collections.Generic;
    public class VacationRequestMobileDTO : DocumentMobileDTO
    {
        [CustomField(VacationMobileField.VacationPeriod)]
        public PeriodMobileDTO VacationPeriod { get; set; }
        [CustomField(VacationMobileField.ExcludedFromVacationDates)]
        public List<DateTime> ExcludedFromVacationDates { get; set; }
        [CustomField(VacationMobileField.VacationAllocations)]
        public List<VacationAllocationMobileDTO> VacationAllocations { get; set; }
   }
}
