/*
 * Registers a one-way ScratchList-to-DTO map that uses the base converter's default configuration
 * unchanged.
 */
using Demands.Core.Converters;
using Demands.Core.Model;
using Demands.Tablet.DTO.Document;

namespace Demands.Core.Converters.Tablet;

public class ScratchListTabletDTOConverter : AutomapperTabletDTOConverter<ScratchList, ScratchListTabletDTO>
{
    protected override bool OnlyConvertToDTO => true;
}
