/*
 * A date range with optional ends, settable only at initialization.
 */
using System;
namespace Demands.Mobile.DTO.Documents
{
    public class PeriodMobileDTO : MobileDTO
    {
        public bool IsNotDefined => StartDate == null && FinishDate == null;
        public bool IsFullyDefined => StartDate != null && FinishDate != null;
        /// <summary>
        /// With only one end set, all three flags are false; IsSingleDate also needs both ends to
        /// be equal.
        /// </summary>
        public bool IsSingleDate => StartDate != null && FinishDate != null && StartDate == FinishDate;
        public DateTime? StartDate { get; init; } = default;
        public DateTime? FinishDate { get; init; } = default;
    }
}
