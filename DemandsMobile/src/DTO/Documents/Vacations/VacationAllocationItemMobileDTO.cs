/*
 * The days of one vacation type; DaysCount stays null until set.
 */
namespace Demands.Mobile.DTO.Documents.Vacations
{
    public class VacationAllocationItemMobileDTO : MobileDTO
    {
        public int? DaysCount { get; set; } = default;
        public VacationType VacationType { get; set; } = default!;
    }
}
