/*
 * Central mapping between domain entities and view DTOs. Each extension method names a domain type
 * and a view DTO type and hands the work to ToDTO or FromDTO. Those helpers fetch the converter
 * from the DTOConverter service and cast its result. The other ViewDTOExtensions partial
 * declarations call the same private helpers. The document-type configuration methods work
 * differently: they pick a converter by the object's runtime type rather than by a fixed pair.
 */
using System.Linq;
using Demands.Application.View.DTO.Contractors;
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Application.View.DTO.DocumentLists;
using Demands.Application.View.DTO.DocumentTypeConfigurations;
using Demands.Application.View.DTO.Push;
using Demands.Application.View.DTO.Registries;
using Demands.Application.View.DTO.RolesConfiguration;
using Demands.Application.View.DTO.User;
using Demands.Common.Configurations;
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Contractors;
using Demands.Core.Model.DocumentTypeConfigurations;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Registries;
using Demands.Services.Jobs.Push;

namespace Demands.Application.View.DTO
{
    public static partial class ViewDTOExtensions
    {
        public static DocumentScopeDeclensionCorrectionViewDTO ToViewDTO(this DocumentScopeDeclensionCorrection self)
        {
            return ToDTO<DocumentScopeDeclensionCorrection, DocumentScopeDeclensionCorrectionViewDTO>(self);
        }

        public static AuthenticationResultViewDTO ToViewDTO(this Services.AuthenticationResult self)
        {
            return ToDTO<Services.AuthenticationResult, AuthenticationResultViewDTO>(self);
        }

        public static RegistryNumberComponent FromViewDTO(this RegistryNumberComponentViewDTO self)
        {
             return FromDTO<RegistryNumberComponent, RegistryNumberComponentViewDTO>(self);
        }

        public static RegistryNumberComponentViewDTO ToViewDTO(this RegistryNumberComponent self)
        {
            return ToDTO<RegistryNumberComponent, RegistryNumberComponentViewDTO>(self);
        }


        /// <summary>
        /// Converts the registry, then overwrites Counter with the caller's value, so passing null
        /// leaves Counter null even if the converter had set it. The overload without a counter
        /// keeps whatever the converter produced.
        /// </summary>
        public static RegistryViewDTO ToViewDTO(this Registry self, int? counter)
        {
            var dto = ToDTO<Registry, RegistryViewDTO>(self);
            dto.Counter = counter;
            return dto;
        }

        public static RegistryViewDTO ToViewDTO(this Registry self)
        {
            return ToDTO<Registry, RegistryViewDTO>(self);
        }

        public static Registry FromViewDTO(this RegistryViewDTO self)
        {
            return FromDTO<Registry, RegistryViewDTO>(self);
        }

        public static Period FromViewDTO(this PeriodViewDTO self)
        {
            return FromDTO<Period, PeriodViewDTO>(self);
        }

        public static RetroactiveRegistrationStrategyViewDTO ToViewDTO(this RetroactiveRegistrationStrategy self)
        {
            return ToDTO<RetroactiveRegistrationStrategy, RetroactiveRegistrationStrategyViewDTO>(self);
        }

        public static RetroactiveRegistrationStrategy FromViewDTO(this RetroactiveRegistrationStrategyViewDTO self)
        {
            return FromDTO<RetroactiveRegistrationStrategy, RetroactiveRegistrationStrategyViewDTO>(self);
        }

        public static CommandDocumentHistoryItemViewDTO ToViewDTO(this DocumentHistoryItem self)
        {
            return ToDTO<DocumentHistoryItem, CommandDocumentHistoryItemViewDTO>(self);
        }

        public static DocumentListItemViewDTO ToViewDTO(this DocumentListItem self)
        {
             return ToDTO<DocumentListItem, DocumentListItemViewDTO>(self);
        }

        /// <summary>
        /// Same DocumentListItem source as ToViewDTO, but the task-including target type selects a
        /// different converter.
        /// </summary>
        public static DocumentWithTasksListItemViewDTO ToWithTasksViewDTO(this DocumentListItem self)
        {
            return ToDTO<DocumentListItem, DocumentWithTasksListItemViewDTO>(self);
        }

        public static TaskListItemViewDTO ToViewDTO(this TaskListItem self)
        {
             return ToDTO<TaskListItem, TaskListItemViewDTO>(self);
        }

        public static MulticastAnnouncementMessageViewDTO ToMessageViewDTO(this MulticastAnnouncementNotificationJob self)
        {
            return ToDTO<MulticastAnnouncementNotificationJob, MulticastAnnouncementMessageViewDTO>(self);
        }

        public static NewMessageInDiscussionMessageViewDTO ToMessageViewDTO(this NewMessageInDiscussionNotificationJob self)
        {
            return ToDTO<NewMessageInDiscussionNotificationJob, NewMessageInDiscussionMessageViewDTO>(self);
        }

        /// <summary>
        /// The same notification job yields two push payloads: ToMessageViewDTO builds the message
        /// itself, and this method builds a document-changed payload. Each has its own converter.
        /// </summary>
        public static DocumentChangedMessageViewDTO ToDocumentChangedViewDTO(this NewMessageInDiscussionNotificationJob self)
        {
            return ToDTO<NewMessageInDiscussionNotificationJob, DocumentChangedMessageViewDTO>(self);
        }

        public static MarkDiscussionMessagesAsReadMessageViewDTO ToMessageViewDTO(this MarkDiscussionMessagesAsReadNotificationJob self)
        {
            return ToDTO<MarkDiscussionMessagesAsReadNotificationJob, MarkDiscussionMessagesAsReadMessageViewDTO>(self);
        }

        /// <summary>
        /// As with the discussion job above, a second converter pair produces the document-changed
        /// payload from a mark-as-read job.
        /// </summary>
        public static DocumentChangedMessageViewDTO ToDocumentChangedViewDTO(this MarkDiscussionMessagesAsReadNotificationJob self)
        {
            return ToDTO<MarkDiscussionMessagesAsReadNotificationJob, DocumentChangedMessageViewDTO>(self);
        }

        public static ContractorRepresentativeViewDTO ToViewDTO(this ContractorRepresentative self)
        {
            return ToDTO<ContractorRepresentative, ContractorRepresentativeViewDTO>(self);
        }

        public static ContractorRepresentative FromViewDTO(this ContractorRepresentativeViewDTO self)
        {
            return FromDTO<ContractorRepresentative, ContractorRepresentativeViewDTO>(self);
        }

        public static ContractorAddressViewDTO ToViewDTO(this ContractorAddress self)
        {
            return ToDTO<ContractorAddress, ContractorAddressViewDTO>(self);
        }

        public static ContractorAddress FromViewDTO(this ContractorAddressViewDTO self)
        {
            return FromDTO<ContractorAddress, ContractorAddressViewDTO>(self);
        }

        public static RelationTypeViewDTO ToViewDTO(this OrgRelationType self)
        {
            return ToDTO<OrgRelationType, RelationTypeViewDTO>(self);
        }

        public static OrgRelationType FromViewDTO(this RelationTypeViewDTO self)
        {
            return FromDTO<OrgRelationType, RelationTypeViewDTO>(self);
        }

        public static PeriodViewDTO ToViewDTO(this Period self)
        {
            return ToDTO<Period, PeriodViewDTO>(self);
        }

        /// <summary>
        /// TViewDTO cannot be inferred from the argument, so callers must give both type arguments.
        /// Calls that give none bind to the non-generic overloads above. The constraints limit it
        /// to notification jobs and push payloads.
        /// </summary>
        public static TViewDTO ToMessageViewDTO<TJob, TViewDTO>(this TJob self)
            where TJob : NotificationJob
            where TViewDTO : PushMessageViewDTO
        {
            return ToDTO<TJob, TViewDTO>(self);
        }

        public static DeclensionCorrection FromViewDTO(this DeclensionCorrectionViewDTO self)
        {
            return FromDTO<DeclensionCorrection, DeclensionCorrectionViewDTO>(self);
        }

        public static DocumentTypeConfigurationViewDTO ToViewDTO(this DocumentTypeConfiguration self)
        {
            return ToDTO<DocumentTypeConfiguration, DocumentTypeConfigurationViewDTO>(self);
        }

        public static DocumentTypeConfiguration FromViewDTO(this DocumentTypeConfigurationViewDTO self)
        {
            return FromDTO<DocumentTypeConfiguration, DocumentTypeConfigurationViewDTO>(self);
        }

        /// <summary>
        /// Picks the converter by the runtime type of self, not by TConfig, so a value typed as the
        /// interface still finds its concrete converter. First takes the earliest match when
        /// several are registered and throws when none is. A null self throws at GetType. The
        /// result is cast to the view interface, which throws if the converter returns another
        /// type.
        /// </summary>
        public static IDocumentTypeConfigurationViewDTO<TConfig> ToViewDTO<TConfig>(this TConfig self)
            where TConfig : IDocumentTypeCustomConfiguration
        {
            var configType = self.GetType();
            var converter = Service<DTOConverter>.GetInstance().GetByObjectType(DTOConverterMark.View, configType).First();
            return (IDocumentTypeConfigurationViewDTO<TConfig>)converter.ConvertToDTO(self);
        }

        /// <summary>
        /// The config argument only supplies the runtime type that selects the converter; its
        /// contents are not converted. The DTO is converted with a null document, and the result is
        /// cast to DocumentTypeConfiguration.
        /// </summary>
        public static DocumentTypeConfiguration FromViewDTO<TConfig, TDTOConfig>(this TDTOConfig self, TConfig config)
            where TConfig : IDocumentTypeCustomConfiguration
            where TDTOConfig : BaseDocumentTypeConfigurationViewDTO
        {
            var configType = config.GetType();
            var converter = Service<DTOConverter>.GetInstance().GetByObjectType(DTOConverterMark.View, configType).First();
            Document document = null;
            return (DocumentTypeConfiguration)converter.ConvertFromDTO(self, document);
        }

        public static DeclensionCorrectionViewDTO ToViewDTO(this DeclensionCorrection self)
        {
            return ToDTO<DeclensionCorrection, DeclensionCorrectionViewDTO>(self);
        }

        /// <summary>
        /// Qualified in full because, inside this namespace, the bare name User refers to the
        /// nested User namespace rather than the model class.
        /// </summary>
        public static UserViewDTO ToViewDTO(this Demands.Core.Model.User self)
        {
            return ToDTO<Demands.Core.Model.User, UserViewDTO>(self);
        }

        /// <summary>
        /// Casts the converter's object result to TEntity, so a converter that returns another type
        /// throws InvalidCastException. The document defaults to null, and none of the FromViewDTO
        /// methods here pass one.
        /// </summary>
        private static TEntity FromDTO<TEntity, TViewDTO>(TViewDTO dto, Document document = null) where TViewDTO : ViewDTO
        {
            return (TEntity)GetConverter<TEntity, TViewDTO>().ConvertFromDTO(dto, document);
        }

        /// <summary>
        /// The ViewDTO constraint limits both helpers to view DTO types; the cast throws if the
        /// converter returns a different DTO type.
        /// </summary>
        private static TViewDTO ToDTO<TEntity, TViewDTO>(TEntity entity) where TViewDTO : ViewDTO
        {
            return (TViewDTO)GetConverter<TEntity, TViewDTO>().ConvertToDTO(entity);
        }

        /// <summary>
        /// Looks up the converter by mark and by both types. Single makes it an error to register
        /// zero or several View converters for one pair, so each new mapping method needs exactly
        /// one matching registration. The lookup runs again on every call.
        /// </summary>
        private static IDTOConverter GetConverter<TEntity, TViewDTO>() where TViewDTO : ViewDTO
        {
            return Service<DTOConverter>.GetInstance().Get(DTOConverterMark.View, typeof(TEntity), typeof(TViewDTO)).Single();
        }
    }
}
