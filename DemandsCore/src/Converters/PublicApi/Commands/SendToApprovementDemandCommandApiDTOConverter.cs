using AutoMapper;
using Demands.Core.Model.Commands.Documents;
using Demands.DTO.Command;

namespace Demands.Core.Converters.PublicApi.Commands;

/// <summary>
/// Sending for approval; the command keeps no comment, and the nested create command only comes
/// from the client. The started slots and the number are the server's.
/// </summary>
public class SendToApprovementDemandCommandApiDTOConverter : DocumentCommandApiDTOConverter<SendToApprovementDocumentCommand, SendToApprovementDemandCommandApiDTO>
{
    protected override void ConfigureToDTO(IMappingExpression<SendToApprovementDocumentCommand, SendToApprovementDemandCommandApiDTO> config)
    {
        base.ConfigureToDTO(config);
        config
            .ForMember(x => x.Comment, x => x.Ignore())
            .ForMember(x => x.CreateCommand, x => x.Ignore());
    }

    protected override void ConfigureFromDTO(IMappingExpression<SendToApprovementDemandCommandApiDTO, SendToApprovementDocumentCommand> config)
    {
        base.ConfigureFromDTO(config);
        config
            .ForMember(x => x.StartedApprovementSlots, x => x.Ignore())
            .ForMember(x => x.StartedImplementationSlots, x => x.Ignore())
            .ForMember(x => x.DocumentNumber, x => x.Ignore());
    }
}
