/*
 * Registers on an IServiceCollection the mappings that turn domain model objects and document
 * commands into the DTOs of the mobile client, with one call per pair of model type and DTO type.
 * RegisterServices runs straight down the list with no branching, so every pair written here is
 * registered on each call, in the written order. Most calls pass a converter created with new and
 * no arguments, some pass null instead, and one enum uses a separate method with no converter at
 * all. Document commands go through RegisterCommandMobileAutomapping rather than
 * RegisterMobileAutomapping.
 */
using Demands.Common;
using Demands.Core.Converters.Mobile;
using Demands.Core.Converters.Mobile.Command;
using Demands.Core.Converters.Mobile.Contractors;
using Demands.Core.Converters.Mobile.Employee;
using Demands.Core.Converters.Mobile.Signature;
using Demands.Core.Converters.Mobile.Signature.ImplementationTasks;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Contractors;
using Demands.Core.Model.Discussion;
using Demands.Core.Model.Documents;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Search;
using Demands.Core.Model.Signatures;
using Demands.Mobile.DTO;
using Demands.Mobile.DTO.Command;
using Demands.Mobile.DTO.Command.Document;
using Demands.Mobile.DTO.Discussion;
using Demands.Mobile.DTO.Documents;
using Demands.Mobile.DTO.Documents.Contractors;
using Demands.Mobile.DTO.Employee;
using Demands.Mobile.DTO.OrgStructure.Employee;
using Demands.Mobile.DTO.Search;
using Demands.Mobile.DTO.Signatures;
using Demands.Mobile.DTO.Signatures.Acquaintances;
using Demands.Mobile.DTO.Signatures.Approvements;
using Demands.Mobile.DTO.Signatures.Implementations;
using Demands.Mobile.DTO.Signatures.Verifications;
using Demands.Mobile.DTO.User;
using Microsoft.Extensions.DependencyInjection;
using SecurityClassification = Demands.Core.Model.SecurityClassification;

namespace Demands.Core.Converters.Modules;

/// <summary>
/// Implements IModule, so all of its registrations are exposed through RegisterServices. The class
/// holds no fields, so each call builds new converter instances.
/// </summary>
public class MobileConvertersModule : IModule
{
    /// <summary>
    /// All registrations go into the collection passed as batch. The method returns nothing and
    /// reads no other state. No converter is built with constructor arguments, so none of them
    /// takes a service from the container at this point.
    /// </summary>
    public void RegisterServices(IServiceCollection batch)
    {
        #region mobile-automapping

        // The alias in the usings ties SecurityClassification to the model's enum, not to any type
        // of the same name in the imported DTO namespaces. Unlike every other call here, no
        // converter argument is given.
        batch.AddEnumMobileAutomapping<SecurityClassification>();
        // Each call names both the source and the target type, so one model type can feed several
        // DTOs. DiscussionMessage maps here to the attachments DTO and again further down to
        // DiscussionMessageMobileDTO, each pair with its own converter.
        batch.RegisterMobileAutomapping<DiscussionMessage, DiscussionMessageAttachmentsMobileDTO>(new DiscussionMessageAttachmentsMobileDTOConverter());
        // Document also has two targets: the note sticker DTO here and DocumentMobileDTO a few
        // calls below.
        batch.RegisterMobileAutomapping<Document, NoteStickerMobileDTO>(new NoteStickerMobileDTOConverter());
        batch.RegisterMobileAutomapping<User, UserMobileDTO>(new UserMobileDTOConverter());
        // AggregatedProfile is a separate source type from Profile and has its own converter and
        // DTO.
        batch.RegisterMobileAutomapping<AggregatedProfile, AggregatedProfileMobileDTO>(new AggregatedProfileMobileDTOConverter());
        // Profile is registered toward three DTOs: details here, restrictions next, and
        // ProfileMobileDTO in the employee group.
        batch.RegisterMobileAutomapping<Profile, ProfileDetailsMobileDTO>(new ProfileDetailsMobileDTOConverter());
        batch.RegisterMobileAutomapping<Profile, ProfileRestrictionsMobileDTO>(new ProfileRestrictionsMobileDTOConverter());
        // Profile history items map on their own, apart from the Profile pairs above.
        batch.RegisterMobileAutomapping<ProfileHistoryItem, ProfileHistoryItemMobileDTO>(new ProfileHistoryItemMobileDTOConverter());
        batch.RegisterMobileAutomapping<Document, DocumentMobileDTO>(new DocumentMobileDTOConverter());
        batch.RegisterMobileAutomapping<Tag, TagMobileDTO>(new TagMobileDTOConverter());
        // The target comes from the Command DTO namespace, but the pair is registered through
        // RegisterMobileAutomapping, not through the command method that the document commands
        // below use.
        batch.RegisterMobileAutomapping<DocumentHistoryItem, CommandDocumentHistoryItemMobileDTO>(new DocumentHistoryItemMobileDTOConverter());
        batch.RegisterMobileAutomapping<Signature, SignatureMobileDTO>(new SignatureMobileDTOConverter());
        // Token and TokenDefinition are registered as two separate pairs with separate converters.
        batch.RegisterMobileAutomapping<Token, TokenMobileDTO>(new TokenMobileDTOConverter());
        batch.RegisterMobileAutomapping<TokenDefinition, TokenDefinitionMobileDTO>(new TokenDefinitionMobileDTOConverter());
        // DocumentListItem has its own source type and converter, separate from the Document
        // pairs.
        batch.RegisterMobileAutomapping<DocumentListItem, DocumentListItemMobileDTO>(new DocumentListItemMobileDTOConverter());
        batch.RegisterMobileAutomapping<DiscussionMessage, DiscussionMessageMobileDTO>(new DiscussionMessageMobileDTOConverter());
        // Message receivers map on their own, in addition to the two DiscussionMessage pairs.
        batch.RegisterMobileAutomapping<DiscussionMessageReceiver, DiscussionMessageReceiverMobileDTO>(new DiscussionMessageReceiverMobileDTOConverter());

        //Сотрудники
        batch.RegisterMobileAutomapping<Employee, EmployeeDetailsMobileDTO>(new EmployeeDetailsMobileDTOConverter());
        batch.RegisterMobileAutomapping<Appointment, AppointmentMobileDTO>(new AppointmentMobileDTOConverter());
        batch.RegisterMobileAutomapping<OrgUnit, OrgUnitMobileDTO>(new OrgUnitMobileDTOConverter());
        // Employee is the source of a second pair here, after the details DTO on the line above.
        batch.RegisterMobileAutomapping<Employee, EmployeeMobileDTO>(new EmployeeMobileDTOConverter());
        // This is the third target registered for Profile.
        batch.RegisterMobileAutomapping<Profile, ProfileMobileDTO>(new ProfileMobileDTOConverter());

        //Лист согласования
        batch.RegisterMobileAutomapping<AcquaintanceSlot, AcquaintanceSlotMobileDTO>(new AcquaintanceSlotMobileDTOConverter());
        batch.RegisterMobileAutomapping<ApprovementSlot, ApprovementSlotMobileDTO>(new ApprovementSlotMobileDTOConverter());
        batch.RegisterMobileAutomapping<EmpowermentSlot, EmpowermentSlotMobileDTO>(new EmpowermentSlotMobileDTOConverter());
        batch.RegisterMobileAutomapping<PreapprovementSlot, PreapprovementSlotMobileDTO>(new PreapprovementSlotMobileDTOConverter());
        // PreapprovementSlot maps to its own DTO on the line above and here also to
        // ApprovementSlotMobileDTO, the same target ApprovementSlot uses. A different converter
        // serves each pair.
        batch.RegisterMobileAutomapping<PreapprovementSlot, ApprovementSlotMobileDTO>(new PreapprovementSlotToApprovementSlotMobileDTOConverter());

        //Документ
        batch.RegisterMobileAutomapping<Attachment, AttachmentMobileDTO>(new AttachmentMobileDTOConverter());
        batch.RegisterMobileAutomapping<DocumentInfo, DocumentInfoMobileDTO>(new DocumentInfoMobileDTOConverter());
        // DocumentType and DocumentInfo are separate sources from Document, each with its own DTO.
        batch.RegisterMobileAutomapping<DocumentType, DocumentTypeMobileDTO>(new DocumentTypeMobileDTOConverter());

        //Полномочия
        batch.RegisterMobileAutomapping<Procuration, ProcurationInfoMobileDTO>(new ProcurationInfoMobileDTOConverter());

        //Задачи на реализацию
        batch.RegisterMobileAutomapping<ImplementationDelegation, SignatureSlotMobileDTO>(new ImplementationDelegationSignatureSlotMobileDTOConverter());
        // ImplementationDelegation and ImplementationSlot each map twice: to the shared
        // SignatureSlotMobileDTO in this call and the one above, and to their own DTOs in the next
        // two calls.
        batch.RegisterMobileAutomapping<ImplementationSlot, SignatureSlotMobileDTO>(new ImplementationSlotSignatureSlotMobileDTOConverter());
        batch.RegisterMobileAutomapping<ImplementationDelegation, ImplementationDelegationMobileDTO>(new ImplementationDelegationMobileDTOConverter());
        batch.RegisterMobileAutomapping<ImplementationSlot, ImplementationSlotMobileDTO>(new ImplementationSlotMobileDTOConverter());
        // Implementation tasks and deadline postponements each have their own converter.
        batch.RegisterMobileAutomapping<ImplementationTask, ImplementationTaskMobileDTO>(new ImplementationTaskMobileDTOConverter());
        batch.RegisterMobileAutomapping<DeadlinePostponement, DeadlinePostponementMobileDTO>(new DeadlinePostponementMobileDTOConverter());
        // No converter instance is passed for this pair. What the registration does with null is
        // decided inside RegisterMobileAutomapping.
        batch.RegisterMobileAutomapping<WetSignatureApprover, WetSignatureApproverMobileDTO>(null);

        //Задачи на ознакомление
        batch.RegisterMobileAutomapping<VerificationSlot, VerificationSlotMobileDTO>(new VerificationSlotMobileDTOConverter());
        // Verification delegations pair with their own DTO, next to the verification slot pair.
        batch.RegisterMobileAutomapping<VerificationDelegation, VerificationDelegationMobileDTO>(new VerificationDelegationMobileDTOConverter());

        //Лист ознакомления
        batch.RegisterMobileAutomapping<AcquaintanceDistribution, AcquaintanceDistributionMobileDTO>(null);
        // The implementor pair sits under the same heading as the acquaintance distribution above
        // it, which is also registered with null.
        batch.RegisterMobileAutomapping<DocumentImplementor, DocumentImplementorMobileDTO>(new DocumentImplementorMobileDTOConverter());
        batch.RegisterMobileAutomapping<Contractor, ContractorMobileDTO>(new ContractorMobileDTOConverter());
        // Contractor is registered toward two DTOs, the list form on the line above and the
        // details form here, with a converter for each.
        batch.RegisterMobileAutomapping<Contractor, ContractorDetailsMobileDTO>(new ContractorDetailsMobileDTOConverter());
        batch.RegisterMobileAutomapping<ContractorContact, ContractorContactMobileDTO>(new ContractorContactMobileDTOConverter());
        // Contacts, addresses, representatives and bank accounts of a contractor are separate
        // source types, each with its own converter.
        batch.RegisterMobileAutomapping<ContractorAddress, ContractorAddressMobileDTO>(new ContractorAddressMobileDTOConverter());
        batch.RegisterMobileAutomapping<ContractorRepresentative, ContractorRepresentativeMobileDTO>(new ContractorRepresentativeMobileDTOConverter());
        batch.RegisterMobileAutomapping<ContractorBankAccount, ContractorBankAccountMobileDTO>(new ContractorBankAccountMobileDTOConverter());
        // ContractorBank gets null, while ContractorBankAccount on the line above gets a
        // converter.
        batch.RegisterMobileAutomapping<ContractorBank, ContractorBankMobileDTO>(null);
        batch.RegisterMobileAutomapping<Period, PeriodMobileDTO>(null);
        // Period and DocumentApprover are also registered without a converter instance.
        batch.RegisterMobileAutomapping<DocumentApprover, DocumentApproverMobileDTO>(null);

        //Документы
        batch.RegisterCommandMobileAutomapping<AddToDistributionListOrderCommand, AddToDistributionListOrderCommandMobileDTO>(new AddToDistributionListOrderCommandMobileDTOConverter());
        // Each command type is paired with the DTO that has the same base name plus the MobileDTO
        // suffix, and with a converter of the matching name.
        batch.RegisterCommandMobileAutomapping<EditApprovementDocumentCommand, EditApprovementDocumentCommandMobileDTO>(new EditApprovementDocumentCommandMobileDTOConverter());
        batch.RegisterCommandMobileAutomapping<AcceptDocumentCommand, AcceptDocumentCommandMobileDTO>(new AcceptDocumentCommandMobileDTOConverter());
        batch.RegisterCommandMobileAutomapping<AddToControlDocumentCommand, AddToControlDocumentCommandMobileDTO>(new AddToControlDocumentCommandMobileDTOConverter());
        // AcquaintanceWithDocumentCommand and RevokeAcquaintanceDocumentCommand further down are
        // separate command types with separate converters.
        batch.RegisterCommandMobileAutomapping<AcquaintanceWithDocumentCommand, AcquaintanceWithDocumentCommandMobileDTO>(new AcquaintanceWithDocumentCommandMobileDTOConverter());
        batch.RegisterCommandMobileAutomapping<AddReceiversDocumentCommand, AddReceiversDocumentCommandMobileDTO>(new AddReceiversDocumentCommandMobileDTOConverter());
        batch.RegisterCommandMobileAutomapping<DelegateSignDocumentCommand, DelegateSignDocumentCommandMobileDTO>(new DelegateSignDocumentCommandMobileDTOConverter());
        batch.RegisterCommandMobileAutomapping<EscalateSignDocumentCommand, EscalateSignDocumentCommandMobileDTO>(new EscalateSignDocumentCommandMobileDTOConverter());
        batch.RegisterCommandMobileAutomapping<GiveBackSignDocumentCommand, GiveBackSignDocumentCommandMobileDTO>(new GiveBackSignDocumentCommandMobileDTOConverter());
        // Implement and mark-as-ready-for-implement are distinct commands, each with its own
        // converter.
        batch.RegisterCommandMobileAutomapping<ImplementDocumentCommand, ImplementDocumentCommandMobileDTO>(new ImplementDocumentCommandMobileDTOConverter());
        batch.RegisterCommandMobileAutomapping<MarkAsReadyForImplementDocumentCommand, MarkAsReadyForImplementDocumentCommandMobileDTO>(new MarkAsReadyForImplementDocumentCommandMobileDTOConverter());
        batch.RegisterCommandMobileAutomapping<RefuseToApproveDocumentCommand, RefuseToApproveDocumentCommandMobileDTO>(new RefuseToApproveDocumentCommandMobileDTOConverter());
        batch.RegisterCommandMobileAutomapping<RefuseToImplementDocumentCommand, RefuseToImplementDocumentCommandMobileDTO>(new RefuseToImplementDocumentCommandMobileDTOConverter());
        batch.RegisterCommandMobileAutomapping<RejectDocumentCommand, RejectDocumentCommandMobileDTO>(new RejectDocumentCommandMobileDTOConverter());
        batch.RegisterCommandMobileAutomapping<RemoveFromControlDocumentCommand, RemoveFromControlDocumentCommandMobileDTO>(new RemoveFromControlDocumentCommandMobileDTOConverter());
        // Resending and first sending to approvement are separate command types, each with its own
        // converter.
        batch.RegisterCommandMobileAutomapping<ResendToApprovementDocumentCommand, ResendToApprovementDocumentCommandMobileDTO>(new ResendToApprovementDocumentCommandMobileDTOConverter());
        batch.RegisterCommandMobileAutomapping<SendToApprovementDocumentCommand, SendToApprovementDocumentCommandMobileDTO>(new SendToApprovementDocumentCommandMobileDTOConverter());
        // The plain return-to-work command and the responsibility variant on the next line are
        // registered separately. The take-in-work pair below follows the same split.
        batch.RegisterCommandMobileAutomapping<ReturnToWorkDocumentCommand, ReturnToWorkDocumentCommandMobileDTO>(new ReturnToWorkDocumentCommandMobileDTOConverter());
        batch.RegisterCommandMobileAutomapping<ReturnToWorkResponsibilityDocumentCommand, ReturnToWorkResponsibilityDocumentCommandMobileDTO>(new ReturnToWorkResponsibilityDocumentCommandMobileDTOConverter());
        batch.RegisterCommandMobileAutomapping<RevokeAcquaintanceDocumentCommand, RevokeAcquaintanceDocumentCommandMobileDTO>(new RevokeAcquaintanceDocumentCommandMobileDTOConverter());
        batch.RegisterCommandMobileAutomapping<RevokeSignDocumentCommand, RevokeSignDocumentCommandMobileDTO>(new RevokeSignDocumentCommandMobileDTOConverter());
        batch.RegisterCommandMobileAutomapping<SendToAcquaintanceDocumentCommand, SendToAcquaintanceDocumentCommandMobileDTO>(new SendToAcquaintanceDocumentCommandMobileDTOConverter());
        // Preapprovement sending has a converter here, while PreapproveDocumentCommand appears in
        // the null group further down.
        batch.RegisterCommandMobileAutomapping<SendToPreapprovementDocumentCommand, SendToPreapprovementDocumentCommandMobileDTO>(new SendToPreapprovementDocumentCommandMobileDTOConverter());
        batch.RegisterCommandMobileAutomapping<SetControllersDocumentCommand, SetControllersDocumentCommandMobileDTO>(new SetControllersDocumentCommandMobileDTOConverter());
        batch.RegisterCommandMobileAutomapping<SetOneselfControllerDocumentCommand, SetOneselfControllerDocumentCommandMobileDTO>(new SetOneselfControllerDocumentCommandMobileDTOConverter());
        // Of the three oneself commands that set a role, each has a converter. In the unset group,
        // controller and responsible have converters here, while
        // UnsetOneselfImplementorDocumentCommand is registered with null below.
        batch.RegisterCommandMobileAutomapping<SetOneselfImplementorDocumentCommand, SetOneselfImplementorDocumentCommandMobileDTO>(new SetOneselfImplementorDocumentCommandMobileDTOConverter());
        batch.RegisterCommandMobileAutomapping<SetOneselfResponsibleDocumentCommand, SetOneselfResponsibleDocumentCommandMobileDTO>(new SetOneselfResponsibleDocumentCommandMobileDTOConverter());
        batch.RegisterCommandMobileAutomapping<SetResponsiblesDocumentCommand, SetResponsiblesDocumentCommandMobileDTO>(new SetResponsiblesDocumentCommandMobileDTOConverter());
        batch.RegisterCommandMobileAutomapping<TakeInWorkDocumentCommand, TakeInWorkDocumentCommandMobileDTO>(new TakeInWorkDocumentCommandMobileDTOConverter());
        batch.RegisterCommandMobileAutomapping<TakeInWorkResponsibilityDocumentCommand, TakeInWorkResponsibilityDocumentCommandMobileDTO>(new TakeInWorkResponsibilityDocumentCommandMobileDTOConverter());
        batch.RegisterCommandMobileAutomapping<UnsetOneselfControllerDocumentCommand, UnsetOneselfControllerDocumentCommandMobileDTO>(new UnsetOneselfControllerDocumentCommandMobileDTOConverter());
        batch.RegisterCommandMobileAutomapping<UnsetOneselfResponsibleDocumentCommand, UnsetOneselfResponsibleDocumentCommandMobileDTO>(new UnsetOneselfResponsibleDocumentCommandMobileDTOConverter());
        // This is the last command that receives a converter instance.
        batch.RegisterCommandMobileAutomapping<UpdateAccessDocumentCommand, UpdateAccessDocumentCommandMobileDTO>(new UpdateAccessDocumentCommandMobileDTOConverter());
        // From here to the end of the list, every command registration passes null instead of a
        // converter, including the distribution list edit under the last heading.
        batch.RegisterCommandMobileAutomapping<AddAttachmentsDocumentCommand, AddAttachmentsDocumentCommandMobileDTO>(null);
        batch.RegisterCommandMobileAutomapping<AttachScannedDocumentCommand, AttachScannedDocumentCommandMobileDTO>(null);
        batch.RegisterCommandMobileAutomapping<BackToCoordinationDocumentCommand, BackToCoordinationDocumentCommandMobileDTO>(null);
        batch.RegisterCommandMobileAutomapping<BackToWorkDocumentCommand, BackToWorkDocumentCommandMobileDTO>(null);
        batch.RegisterCommandMobileAutomapping<DeleteDocumentCommand, DeleteDocumentCommandMobileDTO>(null);
        batch.RegisterCommandMobileAutomapping<PreapproveDocumentCommand, PreapproveDocumentCommandMobileDTO>(null);
        batch.RegisterCommandMobileAutomapping<RefuseToImplementResponsibilityDocumentCommand, RefuseToImplementResponsibilityDocumentCommandMobileDTO>(null);
        // The three revert commands are registered next to each other, all without converters.
        batch.RegisterCommandMobileAutomapping<RevertAcceptDocumentCommand, RevertAcceptDocumentCommandMobileDTO>(null);
        batch.RegisterCommandMobileAutomapping<RevertRefuseToApproveDocumentCommand, RevertRefuseToApproveDocumentCommandMobileDTO>(null);
        batch.RegisterCommandMobileAutomapping<RevertRejectDocumentCommand, RevertRejectDocumentCommandMobileDTO>(null);
        batch.RegisterCommandMobileAutomapping<RevokeDocumentCommand, RevokeDocumentCommandMobileDTO>(null);
        // This is the last of the document commands. The acquaintance distribution edit under the
        // next heading also goes through RegisterCommandMobileAutomapping.
        batch.RegisterCommandMobileAutomapping<UnsetOneselfImplementorDocumentCommand, UnsetOneselfImplementorDocumentCommandMobileDTO>(null);

        //Листы
        batch.RegisterCommandMobileAutomapping<EditAcquaintanceDistributionCommand, EditAcquaintanceDistributionCommandMobileDTO>(null);

        #endregion
    }
}
