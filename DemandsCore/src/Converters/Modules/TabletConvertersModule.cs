/*
 * Registers, in the service collection passed to RegisterServices, a mapping for each domain type
 * the tablet client exchanges, pairing the model type with its tablet DTO through the generic
 * arguments. Command types go through RegisterCommandTabletAutomapping and all other types through
 * RegisterTabletAutomapping. Most pairs come with a converter instance created here, and the rest
 * are registered without one.
 */
using Demands.Common;
using Demands.Core.Converters.Tablet;
using Demands.Core.Converters.Tablet.Commands;
using Demands.Core.Converters.Tablet.Employees;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Discussion;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Search;
using Demands.Core.Model.Signatures;
using Demands.Tablet;
using Demands.Tablet.DTO.Command;
using Demands.Tablet.DTO.Command.Document;
using Demands.Tablet.DTO.Document;
using Demands.Tablet.DTO.Employee;
using Demands.Tablet.DTO.Search;
using Demands.Tablet.DTO.Signatures;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Core.Converters.Modules
{
    public class TabletConvertersModule : IModule
    {
        public void RegisterServices(IServiceCollection batch)
        {
            // Each converter is created with new inside this call, once per call to
            // RegisterServices, and its own type pair must agree with the generic arguments given
            // beside it.
            batch.RegisterTabletAutomapping<Document, DocumentTabletDTO>(new DocumentTabletDTOConverter());
            batch.RegisterTabletAutomapping<DocumentListItem, DocumentListItemTabletDTO>(new DocumentListItemTabletDTOConverter());
            batch.RegisterTabletAutomapping<Attachment, AttachmentTabletDTO>(new AttachmentTabletDTOConverter());
            batch.RegisterTabletAutomapping<Employee, EmployeeTabletDTO>(new EmployeeTabletDTOConverter());
            batch.RegisterTabletAutomapping<Appointment, AppointmentTabletDTO>(new AppointmentTabletDTOConverter());
            batch.RegisterTabletAutomapping<OrgUnit, OrgUnitTabletDTO>(new OrgUnitTabletDTOConverter());
            batch.RegisterTabletAutomapping<Tab, TabTabletDTO>(new TabTabletDTOConverter());
            batch.RegisterTabletAutomapping<ApprovementSlot, ApprovementSlotTabletDTO>(new ApprovementSlotTabletDTOConverter());
            batch.RegisterTabletAutomapping<DocumentType, DocumentTypeTabletDTO>(new DocumentTypeTabletDTOConverter());
            batch.RegisterTabletAutomapping<Scratch, ScratchTabletDTO>(new ScratchTabletDTOConverter());
            batch.RegisterTabletAutomapping<ScratchList, ScratchListTabletDTO>(new ScratchListTabletDTOConverter());
            // Profile and DocumentCommandDelegation pass no converter, so their mapping rests on
            // what RegisterTabletAutomapping does when given none.
            batch.RegisterTabletAutomapping<Profile, ProfileTabletDTO>();
            batch.RegisterTabletAutomapping<DocumentCommandDelegation, DocumentCommandDelegationTabletDTO>();
            // For accept, reject and both reverts the DTO names say Demand where the model command
            // says Document, so a search by one name will not find the other.
            batch.RegisterCommandTabletAutomapping<AcceptDocumentCommand, AcceptDemandCommandTabletDTO>(new AcceptDemandCommandTabletDTOConverter());
            batch.RegisterCommandTabletAutomapping<RejectDocumentCommand, RejectDemandCommandTabletDTO>(new RejectDocumentCommandTabletDTOConverter());
            batch.RegisterCommandTabletAutomapping<SetScratchListDocumentCommand, SetScratchListDocumentCommandTabletDTO>(new SetScratchListDocumentCommandTabletDTOConverter());
            batch.RegisterCommandTabletAutomapping<SendToCoordinationDocumentCommand, SendToCoordinationDocumentCommandTabletDTO>(new SendToCoordinationDocumentCommandTabletDTOConverter());
            batch.RegisterCommandTabletAutomapping<RevokeCoordinationDocumentCommand, RevokeCoordinationDocumentCommandTabletDTO>(new RevokeCoordinationDocumentCommandTabletDTOConverter());
            // The two revert commands, like Profile above, are registered without a converter of
            // their own.
            batch.RegisterCommandTabletAutomapping<RevertRejectDocumentCommand, RevertRejectDemandCommandTabletDTO>();
            batch.RegisterCommandTabletAutomapping<RevertAcceptDocumentCommand, RevertAcceptDemandCommandTabletDTO>();
        }
    }
}
