using Demands.Core.Model.Documents;

namespace Demands.Core.Model.Commands.Documents;

/// <summary>Changes the acquaintance distribution (who is to be acquainted) of the document.</summary>
public class EditAcquaintanceDistributionCommand : DocumentCommand
{
    public AcquaintanceDistribution AcquaintanceDistribution { get; set; }
}
