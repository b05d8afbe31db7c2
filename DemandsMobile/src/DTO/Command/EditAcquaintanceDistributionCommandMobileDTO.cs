/*
 * Edits the acquaintance distribution of a document, and the distribution object starts non-null
 * through its initializer.
 */
using Demands.Mobile.DTO.Signatures.Acquaintances;

namespace Demands.Mobile.DTO.Command
{
    public class EditAcquaintanceDistributionCommandMobileDTO : DocumentCommandMobileDTO
    {
        public override string CommandTypeName => "EditAcquaintanceDistributionCommand";

        public AcquaintanceDistributionMobileDTO AcquaintanceDistribution { get; set; } = new AcquaintanceDistributionMobileDTO();
    }
}
