/*
 * Adds, beside the base command maps, a two-way map between the command's nested Scratch type and
 * the tablet ScratchTabletDTO.
 */
namespace Demands.Core.Converters.Tablet.Commands;

public class SetScratchListDocumentCommandTabletDTOConverter : DocumentCommandTabletDTOConverter<Demands.Core.Model.Commands.Documents.SetScratchListDocumentCommand, Demands.Tablet.DTO.Command.Document.SetScratchListDocumentCommandTabletDTO>
{
    public override void Configure(AutoMapper.MapperConfigurationExpression config)
    {
        base.Configure(config);
        // ReverseMap registers the DTO-to-Scratch direction as well, so nested scratches convert
        // both ways.
        config.CreateMap<Demands.Core.Model.Commands.Documents.SetScratchListDocumentCommand.Scratch, Demands.Tablet.DTO.Command.Document.SetScratchListDocumentCommandTabletDTO.ScratchTabletDTO>().ReverseMap();
    }
}
