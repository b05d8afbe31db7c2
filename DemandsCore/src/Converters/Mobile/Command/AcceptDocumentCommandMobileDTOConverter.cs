/*
 * Configures AutoMapper mappings both ways between the accept-document command and its mobile DTO,
 * adding member rules on top of the shared document-command mapping from the base class. Going to
 * the DTO, the signature flag is read from the command's slot and suggested comments are always
 * empty. Coming back, the procuration is rebuilt from its Id.
 */
using AutoMapper;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Organization;
using Demands.Mobile.DTO.Command.Document;

namespace Demands.Core.Converters.Mobile.Command
{
    public class AcceptDocumentCommandMobileDTOConverter : DocumentCommandMobileDTOConverter<AcceptDocumentCommand, AcceptDocumentCommandMobileDTO>
    {
        protected override void ConfigureToDTO(IMappingExpression<AcceptDocumentCommand, AcceptDocumentCommandMobileDTO> config)
        {
            // The base mappings run first, so the member rules below are added to them.
            base.ConfigureToDTO(config);

            // The null-conditional access makes the DTO flag null when the command has no Slot,
            // instead of throwing.
            config.ForMember(x => x.DigitalSignatureRequired, x => x.MapFrom((s, _) => s.Slot?.DigitalSignatureRequired))
                    .ForMember(x => x.SuggestedComments, x => x.MapFrom((_, _) => Array.Empty<string>()))
                    .ForMember(x => x.AddToControlCommand, x => x.Ignore())
                    .ForMember(x => x.TakeInWorkCommand, x => x.Ignore())
                    .ForMember(x => x.SetResponsiblesCommand, x => x.Ignore());
        }

        protected override void ConfigureFromDTO(IMappingExpression<AcceptDocumentCommandMobileDTO, AcceptDocumentCommand> config)
        {
            base.ConfigureFromDTO(config);

            // The procuration is resolved through Organization from the DTO's Id rather than
            // copied, so only the Id sent by the client matters.
            config.ForMember(x => x.Procuration, x => x.MapFrom(GetProcuration))
                    .ForMember(x => x.StartedApprovementSlots, x => x.Ignore())
                    .ForMember(x => x.StartedImplementationSlots, x => x.Ignore())
                    .ForMember(x => x.ScratchList, x => x.Ignore());
        }


        /// <summary>
        /// Returns null when the DTO has no procuration; the destination command argument is not
        /// used.
        /// </summary>
        private Procuration? GetProcuration(AcceptDocumentCommandMobileDTO dto, AcceptDocumentCommand a)
        {
            if (dto.Procuration is not null)
                return Organization.ToProcuration(dto.Procuration.Id);

            return null;
        }
    }
}
