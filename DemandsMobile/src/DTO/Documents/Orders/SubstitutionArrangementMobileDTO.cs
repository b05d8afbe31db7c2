/*
 * Substitution terms: absence reason, reward ratio and substitute count, with the integers
 * defaulting to 0.
 */
namespace Demands.Mobile.DTO.Documents.Orders
{
    public class SubstitutionArrangementMobileDTO : MobileDTO
    {
        public AbsenceReason AbsenceReason { get; set; }
        public int RewardRatio { get; set; }
        public int SubstituteCount { get; set; }
    }
}
