/*
 * Maps the mobile revoke-acquaintance DTO onto its domain command with the shared document command
 * rules. The revoked slots are not mapped.
 */
using AutoMapper;
using Demands.Core.Model.Commands.Documents;
using Demands.Mobile.DTO.Command.Document;

namespace Demands.Core.Converters.Mobile.Command;

public class RevokeAcquaintanceDocumentCommandMobileDTOConverter :
    DocumentCommandMobileDTOConverter<RevokeAcquaintanceDocumentCommand, RevokeAcquaintanceDocumentCommandMobileDTO>
{
    protected override void ConfigureFromDTO(IMappingExpression<RevokeAcquaintanceDocumentCommandMobileDTO, RevokeAcquaintanceDocumentCommand> config)
    {
        base.ConfigureFromDTO(config);
        // The revoked slots collection is not filled from the DTO.
        config.ForMember(x => x.RevokedSlots, x => x.Ignore());
    }
}
