/*
 * Maps a revoke-coordination command to and from its tablet DTO, where coordinators travel as a
 * list of appointment ids. Inbound, each id becomes an appointment through
 * Organization.ToAppointment. Outbound, each coordinator is reduced to its Id, and list order is
 * kept both ways.
 */
using AutoMapper;
using System.Linq;
using System.Linq.Expressions;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Tablet.DTO.Command.Document;

namespace Demands.Core.Converters.Tablet.Commands;

public class RevokeCoordinationDocumentCommandTabletDTOConverter : DocumentCommandTabletDTOConverter<RevokeCoordinationDocumentCommand, RevokeCoordinationDocumentCommandTabletDTO>
{
    protected override void ConfigureFromDTO(IMappingExpression<RevokeCoordinationDocumentCommandTabletDTO, RevokeCoordinationDocumentCommand> config)
    {
        base.ConfigureFromDTO(config);

        // RevokedSlots has no DTO source, so the mapping leaves it unassigned.
        config.ForMember(x => x.RevokedSlots, x => x.Ignore());
        // The id list must be non-null. For example, ids [5, 5] give two appointments in that
        // order, with the duplicate kept.
        config.ForMember(x => x.Coordinators, x => x.MapFrom((c, _) => c.CoordinatorsAppointmentsIds.Select(id => Organization.ToAppointment(id)).ToList()));
    }
    
    protected override void ConfigureToDTO(IMappingExpression<RevokeCoordinationDocumentCommand, RevokeCoordinationDocumentCommandTabletDTO> config)
    {
        base.ConfigureToDTO(config);
        // ToList builds a new list on each mapping, so later changes to the command's coordinators
        // do not reach the DTO.
        config.ForMember(x => x.CoordinatorsAppointmentsIds, x => x.MapFrom((c, _) => c.Coordinators.Select(b => b.Id).ToList()));
    }
}
