using AutoMapper;
using Demands.Core.Data.DTO;
using Demands.Core.Model.Commands;

namespace Demands.Core.Converters.Data.Commands.Documents;

/// <summary>
/// Shared mapping of a command's own values (a command draft's ValueJson). The document, the author
/// profile and the history are kept beside the values, so they are not read back from them.
/// </summary>
public class DocumentCommandDataDTOConverter<TCommand, TCommandDataDTO> : AutomapperDataDTOConverter<TCommand, TCommandDataDTO>
    where TCommand : DocumentCommand
    where TCommandDataDTO : DataDTO
{
    protected override void ConfigureFromDTO(IMappingExpression<TCommandDataDTO, TCommand> config)
    {
        base.ConfigureFromDTO(config);
        config
            .ForMember(x => x.Document, x => x.Ignore())
            .ForMember(x => x.Profile, x => x.Ignore())
            .ForMember(x => x.HistoryItem, x => x.Ignore())
            .ForMember(x => x.CommandDelegation, x => x.Ignore());
    }
}
