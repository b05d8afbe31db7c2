/*
 * Maps the mobile revoke-sign DTO onto its domain command with the shared document command rules.
 * The revoked delegations are not mapped.
 */
using AutoMapper;
using Demands.Core.Model.Commands.Documents;
using Demands.Mobile.DTO.Command.Document;

namespace Demands.Core.Converters.Mobile.Command;

public class RevokeSignDocumentCommandMobileDTOConverter :
    DocumentCommandMobileDTOConverter<RevokeSignDocumentCommand, RevokeSignDocumentCommandMobileDTO>
{
    protected override void ConfigureFromDTO(IMappingExpression<RevokeSignDocumentCommandMobileDTO, RevokeSignDocumentCommand> config)
    {
        base.ConfigureFromDTO(config);
        // The DTO cannot supply the revoked delegations, because the mapper ignores that member.
        config.ForMember(x => x.RevokedDelegations, x => x.Ignore());
    }
}
