/*
 * Each conversion either passes the value to the private ToDTO or FromDTO helper, which looks up
 * the single registered data converter for the model and data type pair, or builds the aggregate
 * field by field and calls the other conversions here for its parts. Document conversions chain:
 * ToDataDTOWithHistory extends the plain document form with history items, document details wrap
 * that form, and reading a document back reattaches its history commands. Access history is the
 * one part whose read-back needs an outside value, the document id, which the details conversion
 * supplies.
 */
using Demands.Core.Data.DTO;
using Demands.Core.Data.DTO.Commands;
using Demands.Core.Data.DTO.Discussion;
using Demands.Core.Data.DTO.Registries;
using Demands.Core.Data.DTO.Search;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Discussion;
using Demands.Core.Model.Documents;
using Demands.Core.Model.DocumentTypeConfigurations;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Registries;
using Demands.Core.Model.Search;

namespace Demands.Core.Data.Extensions;

/// <summary>
/// Conversions between the domain model and its data form. Most go through the data converter
/// registered for the pair (<see cref="DTOConverterMark.DataDTOConvert"/>); the aggregates that
/// have no converter of their own (document details, periodic documents, tags, tasks, access
/// history) are put together here from the converted parts. A null value converts to null.
/// </summary>
public static class DataDTOConverterExtensions
{
    #region Document

    /// <summary>The document without its history; history, diff snapshots and drafts are stored apart.</summary>
    public static DocumentDataDTO ToDataDTO(this Document self) => ToDTO<Document, DocumentDataDTO>(self);

    /// <summary>The document with its history items, as the document cache keeps it.</summary>
    public static DocumentDataDTO ToDataDTOWithHistory(this Document self)
    {
        // When self is null the plain conversion returns null and the method stops here, before
        // self.History is read.
        var dto = self.ToDataDTO();
        if (dto == null)
            return null;

        // The History list built here replaces whatever the plain conversion left on the data
        // form; each item gets the id of this document so it points back to its owner once stored
        // apart.
        dto.History = self.History
            .Select(x =>
            {
                var item = x.ToDataDTO();
                item.DocumentId = self.Id;
                return item;
            })
            .ToList();
        return dto;
    }

    /// <summary>
    /// The document. The commands of its history are read back without their document and profile
    /// (the history entry keeps them beside the command), so they are given them here.
    /// </summary>
    public static Document FromDataDTO(this DocumentDataDTO self)
    {
        // The registered converter is given no owning document (see FromDTO), so the history
        // commands come back unlinked and are linked below.
        var document = FromDTO<Document, DocumentDataDTO>(self);
        // The null-conditional call skips the loop when self was null. For a document with two
        // history entries, both commands get this document and each gets the profile of its own
        // entry.
        document?.History.ForEach(x =>
        {
            x.Command.Document = document;
            x.Command.Profile = x.Profile;
        });
        return document;
    }

    public static DocumentDetailsDataDTO ToDataDTO(this DocumentDetails self)
    {
        if (self == null)
            return null;

        // The document goes in with its history, so the details carry the full history; the tag,
        // discussion, access history and notification lists are read without null checks here,
        // while reading back treats a missing list as empty.
        return new DocumentDetailsDataDTO(self.Document.ToDataDTOWithHistory())
        {
            Tags = self.Tags.Select(x => x.ToDataDTO()).ToList(),
            Discussion = self.Discussion.Select(x => x.ToDataDTO()).ToList(),
            AccessHistory = self.AccessHistory.Select(x => x.ToDataDTO()).ToList(),
            NotificationSettings = self.NotificationSettings.Select(x => x.ToDataDTO()).ToList()
        };
    }

    public static DocumentDetails FromDataDTO(this DocumentDetailsDataDTO self)
    {
        if (self == null)
            return null;

        // The document is converted first because the access history items below need its id.
        var document = self.Document.FromDataDTO();
        // Each missing list becomes an empty one, so the details hold non-null lists; access
        // history items get the id of the converted document as their DocumentId.
        return new DocumentDetails(document)
        {
            Tags = (self.Tags ?? new()).Select(x => x.FromDataDTO()).ToList(),
            Discussion = (self.Discussion ?? new()).Select(x => x.FromDataDTO()).ToList(),
            AccessHistory = (self.AccessHistory ?? new()).Select(x => x.FromDataDTO(document.Id)).ToList(),
            NotificationSettings = (self.NotificationSettings ?? new()).Select(x => x.FromDataDTO()).ToList()
        };
    }

    public static DocumentInfo FromDataDTO(this DocumentInfoDataDTO self) => FromDTO<DocumentInfo, DocumentInfoDataDTO>(self);

    public static DocumentHistoryItemDataDTO ToDataDTO(this DocumentHistoryItem self)
        => ToDTO<DocumentHistoryItem, DocumentHistoryItemDataDTO>(self);

    public static Attachment FromDataDTO(this AttachmentDataDTO self) => FromDTO<Attachment, AttachmentDataDTO>(self);

    /// <summary>
    /// Built by hand from the data form; a null attachment list gives an empty one and each
    /// attachment goes through the registered attachment converter.
    /// </summary>
    public static ImplementationTask FromDataDTO(this ImplementationTaskDataDTO self)
    {
        if (self == null)
            return null;

        return new ImplementationTask
        {
            Id = self.Id,
            Title = self.Title,
            Number = self.Number,
            Text = self.Text,
            Deadline = self.Deadline,
            Attachments = (self.Attachments ?? new()).Select(x => x.FromDataDTO()).ToList()
        };
    }

    public static DocumentNotificationSettingsDataDTO ToDataDTO(this DocumentNotificationSettings self)
        => ToDTO<DocumentNotificationSettings, DocumentNotificationSettingsDataDTO>(self);

    public static DocumentNotificationSettings FromDataDTO(this DocumentNotificationSettingsDataDTO self)
        => FromDTO<DocumentNotificationSettings, DocumentNotificationSettingsDataDTO>(self);

    /// <summary>
    /// The item is copied field by field; the profile goes through the profile conversion, so a
    /// missing profile stays null, and no document id is written.
    /// </summary>
    public static DocumentAccessHistoryItemDataDTO ToDataDTO(this DocumentAccessHistoryItem self)
    {
        if (self == null)
            return null;

        return new DocumentAccessHistoryItemDataDTO
        {
            Id = self.Id,
            Profile = self.Profile.ToDataDTO(),
            Event = self.Event,
            Time = self.Time,
            AttachmentId = self.AttachmentId,
            AttachmentName = self.AttachmentName
        };
    }

    /// <summary>
    /// The caller supplies documentId because the data form written above carries none; the details
    /// conversion passes the id of its converted document.
    /// </summary>
    public static DocumentAccessHistoryItem FromDataDTO(this DocumentAccessHistoryItemDataDTO self, Guid documentId)
    {
        if (self == null)
            return null;

        return new DocumentAccessHistoryItem
        {
            Id = self.Id,
            DocumentId = documentId,
            Profile = self.Profile.FromDataDTO(),
            Event = self.Event,
            Time = self.Time,
            AttachmentId = self.AttachmentId,
            AttachmentName = self.AttachmentName
        };
    }

    #endregion

    #region Commands

    /// <summary>The command as a saved draft: its data form serialized with the command type name.</summary>
    public static CommandDraftDataDTO ToDraftDataDTO(this DocumentCommand self) => ToDTO<DocumentCommand, CommandDraftDataDTO>(self);

    #endregion

    #region Periodic documents

    public static DocumentBlueprintDataDTO ToDataDTO(this DocumentBlueprint self) => ToDTO<DocumentBlueprint, DocumentBlueprintDataDTO>(self);

    public static DocumentBlueprint FromDataDTO(this DocumentBlueprintDataDTO self) => FromDTO<DocumentBlueprint, DocumentBlueprintDataDTO>(self);

    /// <summary>
    /// The schedule is copied into a new data object rather than converted and is read without a
    /// null check, so a periodic document needs a schedule to be converted; author and blueprint go
    /// through their own conversions.
    /// </summary>
    public static PeriodicDocumentDataDTO ToDataDTO(this PeriodicDocument self)
    {
        if (self == null)
            return null;

        return new PeriodicDocumentDataDTO
        {
            Id = self.Id,
            AuthorProfile = self.AuthorProfile.ToDataDTO(),
            Blueprint = self.Blueprint.ToDataDTO(),
            Schedule = new PeriodicDocumentScheduleDataDTO
            {
                StartTime = self.Schedule.StartTime,
                Period = self.Schedule.Period
            },
            IsDeleted = self.IsDeleted,
            LastCreateTime = self.LastCreateTime
        };
    }

    /// <summary>
    /// Mirrors the conversion above field for field, so a round trip keeps id, author, blueprint,
    /// start time, period, deletion flag and last create time; the schedule data must be present.
    /// </summary>
    public static PeriodicDocument FromDataDTO(this PeriodicDocumentDataDTO self)
    {
        if (self == null)
            return null;

        return new PeriodicDocument
        {
            Id = self.Id,
            AuthorProfile = self.AuthorProfile.FromDataDTO(),
            Blueprint = self.Blueprint.FromDataDTO(),
            Schedule = new PeriodicDocumentSchedule
            {
                StartTime = self.Schedule.StartTime,
                Period = self.Schedule.Period
            },
            IsDeleted = self.IsDeleted,
            LastCreateTime = self.LastCreateTime
        };
    }

    #endregion

    #region Profiles and users

    public static ProfileDataDTO ToDataDTO(this Profile self) => ToDTO<Profile, ProfileDataDTO>(self);

    public static Profile FromDataDTO(this ProfileDataDTO self) => FromDTO<Profile, ProfileDataDTO>(self);

    public static ProfileHistoryItemDataDTO ToDataDTO(this ProfileHistoryItem self)
        => ToDTO<ProfileHistoryItem, ProfileHistoryItemDataDTO>(self);

    public static ProfileHistoryItem FromDataDTO(this ProfileHistoryItemDataDTO self)
        => FromDTO<ProfileHistoryItem, ProfileHistoryItemDataDTO>(self);

    public static UserSettingsDataDTO ToDataDTO(this UserSettings self) => ToDTO<UserSettings, UserSettingsDataDTO>(self);

    public static UserSettings FromDataDTO(this UserSettingsDataDTO self) => FromDTO<UserSettings, UserSettingsDataDTO>(self);

    #endregion

    #region Tags and discussion

    /// <summary>
    /// Tags are copied by hand both ways with the same five fields, so a tag that goes to data form
    /// and back keeps all of them.
    /// </summary>
    public static TagDataDTO ToDataDTO(this Tag self)
    {
        if (self == null)
            return null;

        return new TagDataDTO
        {
            Id = self.Id,
            DocumentId = self.DocumentId,
            Text = self.Text,
            HolderId = self.HolderId,
            HolderType = self.HolderType
        };
    }

    public static Tag FromDataDTO(this TagDataDTO self)
    {
        if (self == null)
            return null;

        return new Tag
        {
            Id = self.Id,
            DocumentId = self.DocumentId,
            Text = self.Text,
            HolderId = self.HolderId,
            HolderType = self.HolderType
        };
    }

    public static DiscussionMessageDataDTO ToDataDTO(this DiscussionMessage self)
        => ToDTO<DiscussionMessage, DiscussionMessageDataDTO>(self);

    public static DiscussionMessage FromDataDTO(this DiscussionMessageDataDTO self)
        => FromDTO<DiscussionMessage, DiscussionMessageDataDTO>(self);

    public static DiscussionMessageReadoutDataDTO ToDataDTO(this DiscussionMessageReadout self)
        => ToDTO<DiscussionMessageReadout, DiscussionMessageReadoutDataDTO>(self);

    public static DiscussionMessageInfoDataDTO ToDataDTO(this DiscussionMessageInfo self)
        => ToDTO<DiscussionMessageInfo, DiscussionMessageInfoDataDTO>(self);

    public static DiscussionMessageInfo FromDataDTO(this DiscussionMessageInfoDataDTO self)
        => FromDTO<DiscussionMessageInfo, DiscussionMessageInfoDataDTO>(self);

    #endregion

    #region Search

    public static SearchQueryDataDTO ToDataDTO(this SearchQuery self) => ToDTO<SearchQuery, SearchQueryDataDTO>(self);

    public static SearchQuery FromDataDTO(this SearchQueryDataDTO self) => FromDTO<SearchQuery, SearchQueryDataDTO>(self);

    public static SectionDataDTO ToDataDTO(this Section self) => ToDTO<Section, SectionDataDTO>(self);

    public static Section FromDataDTO(this SectionDataDTO self) => FromDTO<Section, SectionDataDTO>(self);

    #endregion

    #region Settings, registries and declensions

    public static DocumentTypeConfigurationDataDTO ToDataDTO(this DocumentTypeConfiguration self)
        => ToDTO<DocumentTypeConfiguration, DocumentTypeConfigurationDataDTO>(self);

    public static DocumentTypeConfiguration FromDataDTO(this DocumentTypeConfigurationDataDTO self)
        => FromDTO<DocumentTypeConfiguration, DocumentTypeConfigurationDataDTO>(self);

    public static RegistryDataDTO ToDataDTO(this Registry self) => ToDTO<Registry, RegistryDataDTO>(self);

    public static Registry FromDataDTO(this RegistryDataDTO self) => FromDTO<Registry, RegistryDataDTO>(self);

    public static DeclensionCorrectionDataDTO ToDataDTO(this DeclensionCorrection self)
        => ToDTO<DeclensionCorrection, DeclensionCorrectionDataDTO>(self);

    public static DeclensionCorrection FromDataDTO(this DeclensionCorrectionDataDTO self)
        => FromDTO<DeclensionCorrection, DeclensionCorrectionDataDTO>(self);

    #endregion

    /// <summary>
    /// The one data converter registered for the pair; none or several is a registration error.
    /// </summary>
    private static TDataDTO ToDTO<TModel, TDataDTO>(TModel model) where TModel : class where TDataDTO : class
    {
        // A null model returns before any lookup, so null converts even for a pair with no
        // registered converter.
        if (model == null)
            return null;

        // Asks the shared converter service for converters marked DataDTOConvert for this pair;
        // Single throws InvalidOperationException when there is none or more than one.
        var converter = Service<DTOConverter>.GetInstance()
            .Get(DTOConverterMark.DataDTOConvert, typeof(TModel), typeof(TDataDTO))
            .Single();
        // The converter returns object, so the cast throws InvalidCastException if it gives back
        // another type.
        return (TDataDTO)converter.ConvertToDTO(model);
    }

    private static TModel FromDTO<TModel, TDataDTO>(TDataDTO dto) where TModel : class where TDataDTO : class
    {
        if (dto == null)
            return null;

        // Same lookup as in ToDTO, keyed on the same model and data type pair, so one registered
        // converter serves both directions.
        var converter = Service<DTOConverter>.GetInstance()
            .Get(DTOConverterMark.DataDTOConvert, typeof(TModel), typeof(TDataDTO))
            .Single();
        // The null is cast to Document to give the argument its declared type; no owning document
        // is passed, so models that need theirs get it afterwards, as FromDataDTO(DocumentDataDTO)
        // does for history commands.
        return (TModel)converter.ConvertFromDTO(dto, (Document)null);
    }
}
