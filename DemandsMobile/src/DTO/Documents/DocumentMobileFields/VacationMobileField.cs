/*
 * Keys for vacation custom fields; VacationAllocations tags the request's list of allocations,
 * while VacationAllocation and WorkYearPeriod tag properties of the vacation order.
 */
namespace Demands.Mobile.DTO.Documents.DocumentMobileFields
{
    class VacationMobileField
    {
        public const string VacationPeriod = "vacationPeriod";
        public const string ExcludedFromVacationDates = "excludedFromVacationDates";
        public const string VacationAllocations = "vacationAllocations";
        public const string DisabledAllocationAppointmentIds = "disabledAllocationAppointmentIds";
        public const string Warning = "warning";
        public const string VacationAllocation = "vacationAllocation";
        public const string WorkYearPeriod = "workYearPeriod";
    }
}
