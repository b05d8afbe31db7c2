/*
 * Declares the scratch converter, adding no rules to the base mapping.
 */
using Demands.Core.Data.DTO;
using Demands.Core.Model;

namespace Demands.Core.Converters.Data
{
    public class ScratchDataDTOConverter : AutomapperDataDTOConverter<Scratch, ScratchDataDTO>
    {
    }
}
