/*
 * Converts the send-to-coordination document command to and from its tablet DTO. Outgoing, the
 * coordinator appointment and scratch list are flattened into their Guid ids. Incoming, those ids
 * are turned back into model objects. Each hook calls the base converter's hook first and then
 * adds member rules only for the members whose shapes differ between the two types.
 */
namespace Demands.Core.Converters.Tablet.Commands;

public class SendToCoordinationDocumentCommandTabletDTOConverter : DocumentCommandTabletDTOConverter<Demands.Core.Model.Commands.Documents.SendToCoordinationDocumentCommand, Demands.Tablet.DTO.Command.Document.SendToCoordinationDocumentCommandTabletDTO>
{
    protected override void ConfigureToDTO(AutoMapper.IMappingExpression<Demands.Core.Model.Commands.Documents.SendToCoordinationDocumentCommand, Demands.Tablet.DTO.Command.Document.SendToCoordinationDocumentCommandTabletDTO> config)
    {
        base.ConfigureToDTO(config);
        // CoordinatorAppointmentId and ScratchListId take the Id of the Coordinator and
        // ScratchList objects, read through the Entity base type. Both are dereferenced without a
        // check, so the command is expected to carry both.
        config.ForMember<System.Guid>((System.Linq.Expressions.Expression<System.Func<Demands.Tablet.DTO.Command.Document.SendToCoordinationDocumentCommandTabletDTO, System.Guid>>) (x => x.CoordinatorAppointmentId), (System.Action<AutoMapper.IMemberConfigurationExpression<Demands.Core.Model.Commands.Documents.SendToCoordinationDocumentCommand, Demands.Tablet.DTO.Command.Document.SendToCoordinationDocumentCommandTabletDTO, System.Guid>>) (x => x.MapFrom<System.Guid>((System.Func<Demands.Core.Model.Commands.Documents.SendToCoordinationDocumentCommand, Demands.Tablet.DTO.Command.Document.SendToCoordinationDocumentCommandTabletDTO, System.Guid>) ((c, _) => ((Demands.Core.Model.Entity) c.Coordinator).Id))))
            .ForMember<System.Guid>((System.Linq.Expressions.Expression<System.Func<Demands.Tablet.DTO.Command.Document.SendToCoordinationDocumentCommandTabletDTO, System.Guid>>) (x => x.ScratchListId), (System.Action<AutoMapper.IMemberConfigurationExpression<Demands.Core.Model.Commands.Documents.SendToCoordinationDocumentCommand, Demands.Tablet.DTO.Command.Document.SendToCoordinationDocumentCommandTabletDTO, System.Guid>>) (x => x.MapFrom<System.Guid>((System.Func<Demands.Core.Model.Commands.Documents.SendToCoordinationDocumentCommand, Demands.Tablet.DTO.Command.Document.SendToCoordinationDocumentCommandTabletDTO, System.Guid>) ((c, _) => ((Demands.Core.Model.Entity) c.ScratchList).Id))));
    }

    protected override void ConfigureFromDTO(AutoMapper.IMappingExpression<Demands.Tablet.DTO.Command.Document.SendToCoordinationDocumentCommandTabletDTO, Demands.Core.Model.Commands.Documents.SendToCoordinationDocumentCommand> config)
    {
        base.ConfigureFromDTO(config);
        // The coordinator is rebuilt from its Guid with ToAppointment. NewSlot is ignored, so the
        // destination command keeps whatever value it already has. ScratchList is mapped from the
        // ScratchListId Guid, which leaves the Guid-to-ScratchList conversion to whatever map or
        // converter AutoMapper finds elsewhere in its configuration.
        config.ForMember<Demands.Core.Model.Organization.Appointment>((System.Linq.Expressions.Expression<System.Func<Demands.Core.Model.Commands.Documents.SendToCoordinationDocumentCommand, Demands.Core.Model.Organization.Appointment>>) (x => x.Coordinator), (System.Action<AutoMapper.IMemberConfigurationExpression<Demands.Tablet.DTO.Command.Document.SendToCoordinationDocumentCommandTabletDTO, Demands.Core.Model.Commands.Documents.SendToCoordinationDocumentCommand, Demands.Core.Model.Organization.Appointment>>) (x => x.MapFrom<Demands.Core.Model.Organization.Appointment>((System.Func<Demands.Tablet.DTO.Command.Document.SendToCoordinationDocumentCommandTabletDTO, Demands.Core.Model.Commands.Documents.SendToCoordinationDocumentCommand, Demands.Core.Model.Organization.Appointment>) ((c, _) => c.CoordinatorAppointmentId.ToAppointment()))))
            .ForMember<Demands.Core.Model.Signatures.EmpowermentSlot>((System.Linq.Expressions.Expression<System.Func<Demands.Core.Model.Commands.Documents.SendToCoordinationDocumentCommand, Demands.Core.Model.Signatures.EmpowermentSlot>>) (x => x.NewSlot), (System.Action<AutoMapper.IMemberConfigurationExpression<Demands.Tablet.DTO.Command.Document.SendToCoordinationDocumentCommandTabletDTO, Demands.Core.Model.Commands.Documents.SendToCoordinationDocumentCommand, Demands.Core.Model.Signatures.EmpowermentSlot>>) (x => x.Ignore()))
            .ForMember<Demands.Core.Model.ScratchList>((System.Linq.Expressions.Expression<System.Func<Demands.Core.Model.Commands.Documents.SendToCoordinationDocumentCommand, Demands.Core.Model.ScratchList>>) (x => x.ScratchList), (System.Action<AutoMapper.IMemberConfigurationExpression<Demands.Tablet.DTO.Command.Document.SendToCoordinationDocumentCommandTabletDTO, Demands.Core.Model.Commands.Documents.SendToCoordinationDocumentCommand, Demands.Core.Model.ScratchList>>) (x => x.MapFrom<System.Guid>((System.Func<Demands.Tablet.DTO.Command.Document.SendToCoordinationDocumentCommandTabletDTO, Demands.Core.Model.Commands.Documents.SendToCoordinationDocumentCommand, System.Guid>) ((c, _) => c.ScratchListId))));
    }
}
