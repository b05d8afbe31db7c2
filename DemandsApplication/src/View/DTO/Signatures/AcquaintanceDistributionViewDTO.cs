/*
 * An empty view of an acquaintance distribution, the target of its ToViewDTO conversion.
 */
namespace Demands.Application.View.DTO.Signatures;

public class AcquaintanceDistributionViewDTO : ViewDTO
{
}
