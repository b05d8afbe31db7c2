/*
 * Maps the acquaintance command to its mobile DTO with the shared document-command rules from the
 * base class, leaving the four nested command members unmapped.
 */
using AutoMapper;
using Demands.Core.Model.Commands.Documents;
using Demands.Mobile.DTO.Command.Document;

namespace Demands.Core.Converters.Mobile.Command
{
    public class AcquaintanceWithDocumentCommandMobileDTOConverter : DocumentCommandMobileDTOConverter<AcquaintanceWithDocumentCommand, AcquaintanceWithDocumentCommandMobileDTO>
    {
        protected override void ConfigureToDTO(IMappingExpression<AcquaintanceWithDocumentCommand, AcquaintanceWithDocumentCommandMobileDTO> config)
        {
            base.ConfigureToDTO(config);

            // Ignored members get no source value, so they keep whatever the DTO sets when it is
            // constructed, and AutoMapper's validation does not report them as unmapped.
            config.ForMember(x => x.SendToAcquaintanceCommand, x => x.Ignore())
                    .ForMember(x => x.SetOneselfImplementorCommand, x => x.Ignore())
                    .ForMember(x => x.SetResponsiblesCommand, x => x.Ignore())
                    .ForMember(x => x.ImplementCommand, x => x.Ignore());

        }
    }
}
