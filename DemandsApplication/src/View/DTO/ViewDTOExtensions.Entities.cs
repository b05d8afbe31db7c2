/*
 * One-line conversions from model objects to their view objects. Each one delegates to the generic
 * ToDTO with the model type first and the view type second. Overloads named ToViewDTO are chosen
 * at compile time by the static type of the receiver, so a value typed as a base class reaches the
 * base type's overload. Where one model type has two views, the method name picks the view type,
 * and with it the converter pair.
 */
using Demands.Application.View.DTO.Discussion;
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Application.View.DTO.DocumentLists;
using Demands.Application.View.DTO.Employees;
using Demands.Application.View.DTO.OrgGroups;
using Demands.Application.View.DTO.Search;
using Demands.Application.View.DTO.Signatures;
using Demands.Application.View.DTO.User;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Organization.OrgGroups;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Search;
using Demands.Core.Model.Signatures;

namespace Demands.Application.View.DTO
{
    /// <summary>
    /// Conversions of the org structure, document and search values to their view objects, through
    /// the view converters registered for each pair (as in the other parts of this class).
    /// </summary>
    public static partial class ViewDTOExtensions
    {
        public static AppointmentViewDTO ToViewDTO(this Appointment self) => ToDTO<Appointment, AppointmentViewDTO>(self);

        public static EmployeeViewDTO ToViewDTO(this Employee self) => ToDTO<Employee, EmployeeViewDTO>(self);

        /// <summary>
        /// Same source as the line above but a different target type, so a separate converter pair
        /// is used.
        /// </summary>
        public static EmployeeDetailsViewDTO ToDetailsViewDTO(this Employee self) => ToDTO<Employee, EmployeeDetailsViewDTO>(self);

        public static FacsimileViewDTO ToViewDTO(this Facsimile self) => ToDTO<Facsimile, FacsimileViewDTO>(self);

        public static OrgUnitViewDTO ToViewDTO(this OrgUnit self) => ToDTO<OrgUnit, OrgUnitViewDTO>(self);

        /// <summary>
        /// Same pair as ToProfileViewDTO, so both give the same kind of object.
        /// </summary>
        public static ProfileViewDTO ToViewDTO(this Profile self) => ToDTO<Profile, ProfileViewDTO>(self);

        /// <summary>Same as ToViewDTO; named for callers that also hold other views of the profile.</summary>
        public static ProfileViewDTO ToProfileViewDTO(this Profile self) => ToDTO<Profile, ProfileViewDTO>(self);

        public static TagViewDTO ToViewDTO(this Tag self) => ToDTO<Tag, TagViewDTO>(self);

        public static SignatureViewDTO ToViewDTO(this Signature self) => ToDTO<Signature, SignatureViewDTO>(self);

        /// <summary>
        /// ImplementationDelegation has two targets: this one, and the SignatureSlotViewDTO line
        /// made by ToSignatureSlotViewDTO.
        /// </summary>
        public static ImplementationDelegationViewDTO ToViewDTO(this ImplementationDelegation self) => ToDTO<ImplementationDelegation, ImplementationDelegationViewDTO>(self);

        /// <summary>
        /// Converts Token to TokenViewDTO. ToToken goes the other way through FromDTO.
        /// </summary>
        public static TokenViewDTO ToViewDTO(this Token self) => ToDTO<Token, TokenViewDTO>(self);

        public static TokenDefinitionViewDTO ToViewDTO(this TokenDefinition self) => ToDTO<TokenDefinition, TokenDefinitionViewDTO>(self);

        public static DocumentViewDTO ToViewDTO(this Document self) => ToDTO<Document, DocumentViewDTO>(self);

        /// <summary>
        /// AcquaintanceDistributionViewDTO has no members, so the result carries no fields.
        /// </summary>
        public static AcquaintanceDistributionViewDTO ToViewDTO(this AcquaintanceDistribution self) => ToDTO<AcquaintanceDistribution, AcquaintanceDistributionViewDTO>(self);

        public static DocumentTypeViewDTO ToViewDTO(this DocumentType self) => ToDTO<DocumentType, DocumentTypeViewDTO>(self);

        public static DocumentInfoViewDTO ToViewDTO(this DocumentInfo self) => ToDTO<DocumentInfo, DocumentInfoViewDTO>(self);

        public static DocumentImplementorViewDTO ToViewDTO(this DocumentImplementor self) => ToDTO<DocumentImplementor, DocumentImplementorViewDTO>(self);

        /// <summary>
        /// One half of the attachment round trip. FromDTO keeps the same type order, with the model
        /// type first.
        /// </summary>
        public static AttachmentViewDTO ToViewDTO(this Attachment self) => ToDTO<Attachment, AttachmentViewDTO>(self);

        /// <summary>
        /// The reverse direction of the line above. ToModel calls this as well.
        /// </summary>
        public static Attachment FromViewDTO(this AttachmentViewDTO self) => FromDTO<Attachment, AttachmentViewDTO>(self);

        /// <summary>
        /// Fully qualified because Demands.Core.Model.Discussion is not among this file's usings.
        /// </summary>
        public static DiscussionMessageReceiverViewDTO ToViewDTO(this Demands.Core.Model.Discussion.DiscussionMessageReceiver self) => ToDTO<Demands.Core.Model.Discussion.DiscussionMessageReceiver, DiscussionMessageReceiverViewDTO>(self);

        public static AcquaintanceSlotViewDTO ToViewDTO(this AcquaintanceSlot self) => ToDTO<AcquaintanceSlot, AcquaintanceSlotViewDTO>(self);

        public static ApprovementSlotViewDTO ToViewDTO(this ApprovementSlot self) => ToDTO<ApprovementSlot, ApprovementSlotViewDTO>(self);

        /// <summary>
        /// Same source as ToApprovementSlotViewDTO. The target type decides which of the two
        /// converters runs.
        /// </summary>
        public static PreapprovementSlotViewDTO ToViewDTO(this PreapprovementSlot self) => ToDTO<PreapprovementSlot, PreapprovementSlotViewDTO>(self);

        /// <summary>An approved preapprovement shown among the approvement steps.</summary>
        public static ApprovementSlotViewDTO ToApprovementSlotViewDTO(this PreapprovementSlot self) => ToDTO<PreapprovementSlot, ApprovementSlotViewDTO>(self);

        public static EmpowermentSlotViewDTO ToViewDTO(this EmpowermentSlot self) => ToDTO<EmpowermentSlot, EmpowermentSlotViewDTO>(self);

        /// <summary>
        /// Gives ImplementationSlotViewDTO. ToSignatureSlotViewDTO below gives the list-line form
        /// of the same slot.
        /// </summary>
        public static ImplementationSlotViewDTO ToViewDTO(this ImplementationSlot self) => ToDTO<ImplementationSlot, ImplementationSlotViewDTO>(self);

        /// <summary>An implementation slot as one line of the implementors list.</summary>
        public static SignatureSlotViewDTO ToSignatureSlotViewDTO(this ImplementationSlot self) => ToDTO<ImplementationSlot, SignatureSlotViewDTO>(self);

        /// <summary>An implementation delegation as one line of the implementors list.</summary>
        public static SignatureSlotViewDTO ToSignatureSlotViewDTO(this ImplementationDelegation self) => ToDTO<ImplementationDelegation, SignatureSlotViewDTO>(self);

        public static OrgGroupViewDTO ToViewDTO(this OrgGroup self) => ToDTO<OrgGroup, OrgGroupViewDTO>(self);
    }
}
