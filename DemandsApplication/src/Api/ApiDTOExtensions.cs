using Demands.Core.Model.Contractors;
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Discussion;
using Demands.Core.Model.Documents;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Search;
using Demands.Core.Model.Signatures;
using Demands.DTO;
using Demands.DTO.Command;
using Demands.DTO.Discussion;
using Demands.DTO.DocumentDetails;
using Demands.DTO.Employee;
using Demands.DTO.Search;
using Demands.DTO.Signatures;

namespace Demands.Application.Api;

/// <summary>
/// Model to public API DTOs and back through the API converter registered for the pair
/// (<see cref="DTOConverterMark.Api"/>); exactly one must be registered. A null value converts to
/// null.
/// </summary>
public static class ApiDTOExtensions
{
    public static DocumentApiDTO ToApiDTO(this Document self) => ToDTO<Document, DocumentApiDTO>(self);

    public static ContractorApiDTO ToApiDTO(this Contractor self) => ToDTO<Contractor, ContractorApiDTO>(self);

    /// <summary>The document with its sheets and the commands the current profile may execute.</summary>
    public static DocumentDetailsApiDTO ToDetailsApiDTO(this Document self) => ToDTO<Document, DocumentDetailsApiDTO>(self);

    /// <summary>The current profile's note on the document; null when it has none.</summary>
    public static NoteStickerApiDTO ToNoteStickerApiDTO(this Document self) => ToDTO<Document, NoteStickerApiDTO>(self);

    public static DocumentTypeApiDTO ToApiDTO(this DocumentType self) => ToDTO<DocumentType, DocumentTypeApiDTO>(self);

    public static DocumentListItemApiDTO ToApiDTO(this DocumentListItem self) => ToDTO<DocumentListItem, DocumentListItemApiDTO>(self);

    public static DocumentHistoryItemApiDTO ToApiDTO(this DocumentHistoryItem self) => ToDTO<DocumentHistoryItem, DocumentHistoryItemApiDTO>(self);

    public static DocumentRelationApiDTO ToApiDTO(this DocumentRelationInfo self) => ToDTO<DocumentRelationInfo, DocumentRelationApiDTO>(self);

    public static AttachmentApiDTO ToApiDTO(this Attachment self) => ToDTO<Attachment, AttachmentApiDTO>(self);

    public static Attachment FromApiDTO(this AttachmentApiDTO self) => FromDTO<Attachment, AttachmentApiDTO>(self);

    public static ApprovementSlotApiDTO ToApiDTO(this ApprovementSlot self) => ToDTO<ApprovementSlot, ApprovementSlotApiDTO>(self);

    public static AcquaintanceSlotApiDTO ToApiDTO(this AcquaintanceSlot self) => ToDTO<AcquaintanceSlot, AcquaintanceSlotApiDTO>(self);

    public static ImplementationSlotApiDTO ToApiDTO(this ImplementationSlot self) => ToDTO<ImplementationSlot, ImplementationSlotApiDTO>(self);

    public static ImplementationDelegationApiDTO ToApiDTO(this ImplementationDelegation self) => ToDTO<ImplementationDelegation, ImplementationDelegationApiDTO>(self);

    public static ImplementationTaskApiDTO ToApiDTO(this ImplementationTask self) => ToDTO<ImplementationTask, ImplementationTaskApiDTO>(self);

    public static ScratchListApiDTO ToApiDTO(this ScratchList self) => ToDTO<ScratchList, ScratchListApiDTO>(self);

    public static AppointmentApiDTO ToApiDTO(this Appointment self) => ToDTO<Appointment, AppointmentApiDTO>(self);

    public static EmployeeApiDTO ToApiDTO(this Employee self) => ToDTO<Employee, EmployeeApiDTO>(self);

    public static ProfileApiDTO ToApiDTO(this Profile self) => ToDTO<Profile, ProfileApiDTO>(self);

    public static DiscussionMessageApiDTO ToApiDTO(this DiscussionMessage self) => ToDTO<DiscussionMessage, DiscussionMessageApiDTO>(self);

    public static DiscussionMessageReceiver FromApiDTO(this DiscussionMessageReceiverApiDTO self) =>
        FromDTO<DiscussionMessageReceiver, DiscussionMessageReceiverApiDTO>(self);

    public static TokenApiDTO ToApiDTO(this Token self) => ToDTO<Token, TokenApiDTO>(self);

    public static Token FromApiDTO(this TokenApiDTO self) => FromDTO<Token, TokenApiDTO>(self);

    public static TokenDefinitionApiDTO ToApiDTO(this TokenDefinition self) => ToDTO<TokenDefinition, TokenDefinitionApiDTO>(self);

    /// <summary>The command by the API converter of its own type (or else of the base command type).</summary>
    public static DocumentCommandApiDTO ToApiDTO(this DocumentCommand self) => self.ToApiDTO<DocumentCommandApiDTO>();

    /// <summary>
    /// The command by the API converter of its own type (or else of the base command type), as
    /// <typeparamref name="TApiDTO"/>.
    /// </summary>
    public static TApiDTO ToApiDTO<TApiDTO>(this DocumentCommand self) where TApiDTO : DocumentCommandApiDTO
    {
        if (self == null)
            return null;

        var converter = Service<DTOConverter>.GetInstance()
            .GetByObjectType(DTOConverterMark.Api, self.GetType())
            .Single(x => typeof(TApiDTO).IsAssignableFrom(x.DTOType));
        return (TApiDTO)converter.ConvertToDTO(self);
    }

    /// <summary>
    /// The command the DTO stands for, by the API converter of the DTO's own type, on the given
    /// document.
    /// </summary>
    public static DocumentCommand FromApiDTO(this DocumentCommandApiDTO self, Document document)
    {
        var converter = Service<DTOConverter>.GetInstance().GetByDTOType(DTOConverterMark.Api, self.GetType()).Single();
        var command = (DocumentCommand)converter.ConvertFromDTO(self, document);
        command.Document = document;
        return command;
    }

    /// <summary>
    /// The command of type <typeparamref name="TCommand"/> the DTO stands for, by the API converter
    /// registered for that command and the DTO's own type, on the given document.
    /// </summary>
    public static TCommand FromApiDTO<TCommand>(this DocumentCommandApiDTO self, Document document) where TCommand : DocumentCommand
    {
        var converter = Service<DTOConverter>.GetInstance().Get(DTOConverterMark.Api, typeof(TCommand), self.GetType()).Single();
        var command = (TCommand)converter.ConvertFromDTO(self, document);
        command.Document = document;
        return command;
    }

    private static TApiDTO ToDTO<TEntity, TApiDTO>(TEntity entity) where TEntity : class where TApiDTO : ApiDTO
    {
        if (entity == null)
            return null;

        return (TApiDTO)GetConverter<TEntity, TApiDTO>().ConvertToDTO(entity);
    }

    private static TEntity FromDTO<TEntity, TApiDTO>(TApiDTO dto) where TEntity : class where TApiDTO : ApiDTO
    {
        if (dto == null)
            return null;

        return (TEntity)GetConverter<TEntity, TApiDTO>().ConvertFromDTO(dto, null);
    }

    private static IDTOConverter GetConverter<TEntity, TApiDTO>() =>
        Service<DTOConverter>.GetInstance().Get(DTOConverterMark.Api, typeof(TEntity), typeof(TApiDTO)).Single();
}
