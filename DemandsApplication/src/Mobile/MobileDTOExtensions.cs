/*
 * Converts between core domain objects and the mobile API's DTOs in both directions through
 * extension methods that all go through a shared converter registry. Each typed method passes its
 * entity type and DTO type to ToDTO or FromDTO. Those fetch the one converter registered under the
 * Mobile mark for that exact pair and cast its result. The document command methods instead look
 * the converter up by the object's runtime type, so a concrete command class finds its own
 * converter, and they attach the owning Document after conversion. A missing or duplicated
 * registration for a pair makes Single() throw at call time.
 */
using Demands.Core;
using Demands.Core.Configurations;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Contractors;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Discussion;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Search;
using Demands.Core.Model.Signatures;
using Demands.Mobile.DTO;
using Demands.Mobile.DTO.Command;
using Demands.Mobile.DTO.Discussion;
using Demands.Mobile.DTO.Documents;
using Demands.Mobile.DTO.Documents.Contractors;
using Demands.Mobile.DTO.Employee;
using Demands.Mobile.DTO.OrgStructure.Employee;
using Demands.Mobile.DTO.Search;
using Demands.Mobile.DTO.Signatures;
using Demands.Mobile.DTO.Signatures.Acquaintances;
using Demands.Mobile.DTO.Signatures.Approvements;
using Demands.Mobile.DTO.User;
using System;
using System.Linq;

namespace Demands.Application.Mobile
{
    public static class MobileDTOExtensions
    {
        /// <summary>
        /// Document maps to two DTO shapes, this one and DocumentMobileDTO in ToMobileDTO. The pair
        /// of types picks the converter, not the entity alone, so each pair needs its own
        /// registration.
        /// </summary>
        public static NoteStickerMobileDTO ToNoteStickerMobileDTO(this Document self)
        {
            return ToDTO<Document, NoteStickerMobileDTO>(self);
        }

        /// <summary>
        /// ImplementationDelegation and ImplementationSlot both map to SignatureSlotMobileDTO,
        /// which needs one converter per source type. Their ToMobileDTO overloads produce the
        /// implementation-specific DTOs instead.
        /// </summary>
        public static SignatureSlotMobileDTO ToSignatureSlotMobileDTO(this ImplementationDelegation self)
        {
            return ToDTO<ImplementationDelegation, SignatureSlotMobileDTO>(self);
        }

        public static SignatureSlotMobileDTO ToSignatureSlotMobileDTO(this ImplementationSlot self)
        {
            return ToDTO<ImplementationSlot, SignatureSlotMobileDTO>(self);
        }

        public static ProfileRestrictionsMobileDTO ToRestrictionsMobileDTO(this Profile self)
        {
            return ToDTO<Profile, ProfileRestrictionsMobileDTO>(self);
        }

        public static Demands.Mobile.DTO.Signatures.Implementations.ImplementationTaskMobileDTO ToMobileDTO(this ImplementationTask self)
        {
            return ToDTO<ImplementationTask, Demands.Mobile.DTO.Signatures.Implementations.ImplementationTaskMobileDTO>(self);
        }
        /// <summary>
        /// Yields only the attachments view of a message; the full message DTO comes from the
        /// ToMobileDTO overload for DiscussionMessage.
        /// </summary>
        public static Demands.Mobile.DTO.Discussion.DiscussionMessageAttachmentsMobileDTO ToAttachmentsMobileDTO(this DiscussionMessage self)
        {
            return ToDTO<DiscussionMessage, Demands.Mobile.DTO.Discussion.DiscussionMessageAttachmentsMobileDTO>(self);
        }

        public static EmpowermentSlotMobileDTO ToMobileDTO(this EmpowermentSlot self)
        {
            return ToDTO<EmpowermentSlot, EmpowermentSlotMobileDTO>(self);
        }

        /// <summary>
        /// The overload is picked from the compile-time type of the receiver, and ToDTO keys the
        /// lookup on that same static type, not on the object's runtime type.
        /// </summary>
        public static UserMobileDTO ToMobileDTO(this User self)
        {
            return ToDTO<User, UserMobileDTO>(self);
        }

        public static ProfileHistoryItemMobileDTO ToMobileDTO(this ProfileHistoryItem self)
        {
            return ToDTO<ProfileHistoryItem, ProfileHistoryItemMobileDTO>(self);
        }

        public static DocumentMobileDTO ToMobileDTO(this Document self)
        {
            return ToDTO<Document, DocumentMobileDTO>(self);
        }

        public static ProfileMobileDTO ToMobileDTO(this Profile self)
        {
            return ToDTO<Profile, ProfileMobileDTO>(self);
        }
        public static TagMobileDTO ToMobileDTO(this Tag self)
        {
            return ToDTO<Tag, TagMobileDTO>(self);
        }

        public static CommandDocumentHistoryItemMobileDTO ToMobileDTO(this DocumentHistoryItem self)
        {
            return ToDTO<DocumentHistoryItem, CommandDocumentHistoryItemMobileDTO>(self);
        }

        public static AppointmentMobileDTO ToMobileDTO(this Appointment self)
        {
            return ToDTO<Appointment, AppointmentMobileDTO>(self);
        }

        public static DocumentTypeMobileDTO ToMobileDTO(this DocumentType self)
        {
            return ToDTO<DocumentType, DocumentTypeMobileDTO>(self);
        }

        public static OrgUnitMobileDTO ToMobileDTO(this OrgUnit self)
        {
            return ToDTO<OrgUnit, OrgUnitMobileDTO>(self);
        }

        public static SignatureMobileDTO ToMobileDTO(this Signature self)
        {
            return ToDTO<Signature, SignatureMobileDTO>(self);
        }

        public static Demands.Mobile.DTO.Signatures.Implementations.ImplementationDelegationMobileDTO ToMobileDTO(this ImplementationDelegation self)
        {
            return ToDTO<ImplementationDelegation, Demands.Mobile.DTO.Signatures.Implementations.ImplementationDelegationMobileDTO>(self);
        }

        public static EmployeeDetailsMobileDTO ToDetailsMobileDTO(this Employee self)
        {
            return ToDTO<Employee, EmployeeDetailsMobileDTO>(self);
        }

        public static ContractorDetailsMobileDTO ToDetailsMobileDTO(this Contractor self)
        {
            return ToDTO<Contractor, ContractorDetailsMobileDTO>(self);
        }

        public static EmployeeMobileDTO ToMobileDTO(this Employee self)
        {
            return ToDTO<Employee, EmployeeMobileDTO>(self);
        }

        public static Demands.Mobile.DTO.Signatures.Acquaintances.AcquaintanceSlotMobileDTO ToMobileDTO(this AcquaintanceSlot self)
        {
            return ToDTO<AcquaintanceSlot, Demands.Mobile.DTO.Signatures.Acquaintances.AcquaintanceSlotMobileDTO>(self);
        }

        public static Demands.Mobile.DTO.Signatures.Implementations.ImplementationSlotMobileDTO ToMobileDTO(this ImplementationSlot self)
        {
            return ToDTO<ImplementationSlot, Demands.Mobile.DTO.Signatures.Implementations.ImplementationSlotMobileDTO>(self);
        }

        public static PreapprovementSlotMobileDTO ToMobileDTO(this PreapprovementSlot self)
        {
            return ToDTO<PreapprovementSlot, PreapprovementSlotMobileDTO>(self);
        }



        /// <summary>
        /// Entity-from-DTO conversions go through FromDTO without a Document, so the converter
        /// receives null for it.
        /// </summary>
        public static DiscussionMessage FromMobileDTO(this DiscussionMessageMobileDTO self)
        {
            return FromDTO<DiscussionMessage, DiscussionMessageMobileDTO>(self);
        }

        public static DiscussionMessageReceiver FromMobileDTO(this DiscussionMessageReceiverMobileDTO self)
        {
            return FromDTO<DiscussionMessageReceiver, DiscussionMessageReceiverMobileDTO>(self);
        }

        public static DiscussionMessageReceiverMobileDTO ToMobileDTO(this DiscussionMessageReceiver self)
        {
            return ToDTO<DiscussionMessageReceiver, DiscussionMessageReceiverMobileDTO>(self);
        }


        public static Contractor FromMobileDTO(this ContractorMobileDTO self)
        {
            return FromDTO<Contractor, ContractorMobileDTO>(self);
        }

        public static ContractorMobileDTO ToMobileDTO(this Contractor self)
        {
            return ToDTO<Contractor, ContractorMobileDTO>(self);
        }

        public static Attachment FromMobileDTO(this AttachmentMobileDTO self)
        {
            return FromDTO<Attachment, AttachmentMobileDTO>(self);
        }

        public static AttachmentMobileDTO ToMobileDTO(this Attachment self)
        {
            return ToDTO<Attachment, AttachmentMobileDTO>(self);
        }

        public static DocumentInfoMobileDTO ToMobileDTO(this DocumentInfo self)
        {
            return ToDTO<DocumentInfo, DocumentInfoMobileDTO>(self);
        }

        public static AcquaintanceDistributionMobileDTO ToMobileDTO(this AcquaintanceDistribution self)
        {
            return ToDTO<AcquaintanceDistribution, AcquaintanceDistributionMobileDTO>(self);
        }


        public static Token FromMobileDTO(this TokenMobileDTO self)
        {
            return FromDTO<Token, TokenMobileDTO>(self);
        }

        public static DiscussionMessageMobileDTO ToMobileDTO(this DiscussionMessage self)
        {
            return ToDTO<DiscussionMessage, DiscussionMessageMobileDTO>(self);
        }


        public static DocumentListItemMobileDTO ToMobileDTO(this DocumentListItem self)
        {
            return ToDTO<DocumentListItem, DocumentListItemMobileDTO>(self);
        }


        public static TokenDefinitionMobileDTO ToMobileDTO(this TokenDefinition self)
        {
            return ToDTO<TokenDefinition, TokenDefinitionMobileDTO>(self);
        }

        public static TokenMobileDTO ToMobileDTO(this Token self)
        {
            return ToDTO<Token, TokenMobileDTO>(self);
        }

        /// <summary>
        /// Maps a preapprovement slot onto the approvement DTO shape. This is a separately
        /// registered pair from the PreapprovementSlotMobileDTO mapping above.
        /// </summary>
        public static ApprovementSlotMobileDTO ToApprovementSlotMobileDTO(this PreapprovementSlot self)
        {
            return ToDTO<PreapprovementSlot, ApprovementSlotMobileDTO>(self);
        }

        public static ApprovementSlotMobileDTO ToMobileDTO(this ApprovementSlot self)
        {
            return ToDTO<ApprovementSlot, ApprovementSlotMobileDTO>(self);
        }

        /// <summary>
        /// Unlike the typed helpers, the source key is self.GetType(), so a concrete command class
        /// is matched by its own type and a null self throws before the lookup. A command converted
        /// to TCommandMobileDTO needs a converter registered for exactly that runtime type and that
        /// DTO type.
        /// </summary>
        public static TCommandMobileDTO ToMobileDTO<TCommandMobileDTO>(this IDocumentCommand self) where TCommandMobileDTO : DocumentCommandMobileDTO
        {
            var converter = Service<DTOConverter>.GetInstance().Get(DTOConverterMark.Mobile, self.GetType(), typeof(TCommandMobileDTO)).Single();
            return (TCommandMobileDTO)converter.ConvertToDTO(self);
        }

        /// <summary>
        /// Picks the converter from the DTO's runtime type alone, so each mobile command DTO class
        /// must resolve to exactly one converter under the Mobile mark.
        /// </summary>
        public static DocumentCommand FromMobileDTO(this DocumentCommandMobileDTO self, Document document)
        {
            var converter = Service<DTOConverter>.GetInstance().GetByDTOType(DTOConverterMark.Mobile, self.GetType()).Single();
            var command = (DocumentCommand)converter.ConvertFromDTO(self, document);
            // Assigned after conversion, so the returned command is tied to the passed document
            // whatever the converter set.
            command.Document = document;
            
            return command;
        }

        /// <summary>
        /// Here the caller's TCommand plus the DTO's runtime type form the key, so the same DTO
        /// class can be registered against more than one command type.
        /// </summary>
        public static TCommand FromMobileDTO<TCommand>(this DocumentCommandMobileDTO self, Document document) where TCommand : DocumentCommand
        {
            var converter = Service<DTOConverter>.GetInstance().Get(DTOConverterMark.Mobile, typeof(TCommand), self.GetType()).Single();
            var command = (TCommand)converter.ConvertFromDTO(self, document);
            command.Document = document;
            
            return command;
        }

        /// <summary>
        /// The cast assumes the converter returns TMobileDto; any other type raises
        /// InvalidCastException.
        /// </summary>
        private static TMobileDto ToDTO<TEntity, TMobileDto>(TEntity entity) where TMobileDto : MobileDTO
        {
            return (TMobileDto)GetConverter<TEntity, TMobileDto>().ConvertToDTO(entity);
        }

        /// <summary>
        /// document defaults to null and no caller in this class supplies it, so the typed
        /// FromMobileDTO conversions always give the converter a null document.
        /// </summary>
        private static TEntity FromDTO<TEntity, TMobileDto>(TMobileDto dto, Document document = null) where TMobileDto : MobileDTO
        {
            return (TEntity)GetConverter<TEntity, TMobileDto>().ConvertFromDTO(dto, document);
        }

        /// <summary>
        /// Looks up by the static generic types under DTOConverterMark.Mobile. Single() throws
        /// InvalidOperationException when no converter, or more than one, matches the pair.
        /// </summary>
        private static IDTOConverter GetConverter<TEntity, TMobileDto>() where TMobileDto : MobileDTO
        {
            return Service<DTOConverter>.GetInstance().Get(DTOConverterMark.Mobile, typeof(TEntity), typeof(TMobileDto)).Single();
        }
    }
}
