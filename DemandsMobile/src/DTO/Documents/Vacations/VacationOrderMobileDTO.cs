/*
 * A vacation order: period, excluded dates, one allocation and the work year period, each tagged
 * with a VacationMobileField key.
 */
using Demands.Mobile.DTO.Documents.DocumentMobileFields;
namespace Demands.Mobile.DTO.Documents.Vacations
{
    using System;
    using System.Collections.Generic;
    public class VacationOrderMobileDTO : DocumentMobileDTO
    {
        [CustomField(VacationMobileField.VacationPeriod)]
        public PeriodMobileDTO VacationPeriod { get; set; }
        [CustomField(VacationMobileField.ExcludedFromVacationDates)]
        public List<DateTime> ExcludedFromVacationDates { get; set; }
        /// <summary>
        /// A single allocation uses the singular key, unlike the request's list of allocations.
        /// </summary>
        [CustomField(VacationMobileField.VacationAllocation)]
        public VacationAllocationMobileDTO VacationAllocation { get; set; }
        [CustomField(VacationMobileField.WorkYearPeriod)]
        public PeriodMobileDTO WorkYearPeriod { get; set; }
    }
}
