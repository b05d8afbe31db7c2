/*
 * Sets up AutoMapper between the mobile send-to-preapproval DTO and its command. Configure adds a
 * two-way map for the nested preapprover type next to the inherited registration. ConfigureFromDTO
 * keeps the slot change lists out of the DTO-to-command mapping.
 */
using AutoMapper;

using Demands.Core.Model.Commands.Documents;
using Demands.Mobile.DTO.Command.Document;

namespace Demands.Core.Converters.Mobile.Command
{
    /// <summary>
    /// Представляет класс конвертера с типом получателя -
    /// <see cref="SendToPreapprovementDocumentCommand"/> и источником -
    /// <see cref="SendToPreapprovementDocumentCommandMobileDTO"/>.
    /// </summary>
    public class SendToPreapprovementDocumentCommandMobileDTOConverter :
        DocumentCommandMobileDTOConverter<SendToPreapprovementDocumentCommand, SendToPreapprovementDocumentCommandMobileDTO>
    {
        public override void Configure(MapperConfigurationExpression config)
        {
            // The base registration must still run, because the nested map only adds to it in the
            // same configuration.
            base.Configure(config);
            // ReverseMap registers both directions, so nested preapprovers can be converted
            // whichever way the outer command is mapped.
            config.CreateMap
                <SendToPreapprovementDocumentCommand.Preapprover,
                 SendToPreapprovementDocumentCommandMobileDTO.PreapproverViewDTO>().ReverseMap();
        }

        protected override void ConfigureFromDTO
            (IMappingExpression<SendToPreapprovementDocumentCommandMobileDTO, SendToPreapprovementDocumentCommand>
                config)
        {
            base.ConfigureFromDTO(config);
            // The added and removed preapprovement slot lists are not taken from the DTO, so
            // AutoMapper leaves them as the command holds them after construction.
            config.ForMember
                (x => x.AddedPreapprovementSlots,
                 x => x.Ignore());
            config.ForMember
                (x => x.RemovedPreapprovementSlots,
                 x => x.Ignore());
        }
    }
}
