using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model.Documents;

namespace Demands.Core.Converters.View.Documents;

/// <summary>
/// The acquaintance list of a document (appointments and org units) for the web client; members
/// map by name, the appointments and org units by their own converters.
/// </summary>
public class AcquaintanceDistributionViewDTOConverter : AutomapperViewDTOConverter<AcquaintanceDistribution, AcquaintanceDistributionViewDTO>
{
    protected override bool OnlyConvertToDTO => true;
}
