/*
 * Converts storage records into core DTOs, and one DTO back into a record, by handing each object
 * to the shared Mapper. Every method only chooses the target type; which fields are copied, and
 * how, is decided entirely by the Mapper's configuration. Callers can then write
 * record.ToDataDTO() in place of spelling out the target type at each call site.
 */
using Demands.Core.Data.DTO;
using Demands.Core.Data.DTO.Discussion;
using Demands.Core.Data.DTO.Search;
using Demands.Storage.Model;

namespace Demands.Storage
{
    public static class DataDTOExtensions
    {
        public static Core.Data.DTO.Registries.RegistryDataDTO ToDataDTO(this RegistryRecord record)
            => Mapper.Map<Core.Data.DTO.Registries.RegistryDataDTO>(record);

        public static DiscussionMessageDataDTO ToDataDTO(this Model.Discussion.DiscussionMessageRecord record)
            => Mapper.Map<DiscussionMessageDataDTO>(record);
        public static Core.Data.DTO.DocumentDataDTO ToDataDTO(this DocumentRecord record)
            => Mapper.Map<Core.Data.DTO.DocumentDataDTO>(record);

        public static SearchQueryDataDTO ToDataDTO(this SearchQueryRecord record)
           => Mapper.Map<SearchQueryDataDTO>(record);

        public static UserSettingsDataDTO ToDataDTO(this UserSettingsRecord record)
           => Mapper.Map<UserSettingsDataDTO>(record);

        public static DocumentTypeConfigurationDataDTO ToDataDTO(this DocumentTypeConfigurationRecord record)
           => Mapper.Map<DocumentTypeConfigurationDataDTO>(record);

        /// <summary>
        /// A snapshot record maps to the same DocumentDataDTO type as a live DocumentRecord, so
        /// callers receive one DTO shape for both current and stored states of a document.
        /// </summary>
        public static Core.Data.DTO.DocumentDataDTO ToDocumentDataDTO(this DocumentSnapshotRecord record)
           => Mapper.Map<Core.Data.DTO.DocumentDataDTO>(record);


        public static Core.Data.DTO.DocumentHistoryItemDataDTO ToDataDTO(this DocumentHistoryItemRecord record)
           => Mapper.Map<Core.Data.DTO.DocumentHistoryItemDataDTO>(record);

        public static Core.Data.DTO.DocumentCorrectionDataDTO ToDataDTO(this DocumentCorrectionRecord record)
           => Mapper.Map<Core.Data.DTO.DocumentCorrectionDataDTO>(record);

        public static Core.Data.DTO.DocumentDiffSnapshotDataDTO ToDataDTO(this DocumentDiffSnapshotRecord record)
           => Mapper.Map<Core.Data.DTO.DocumentDiffSnapshotDataDTO>(record);

        public static Core.Data.DTO.Commands.CommandDraftDataDTO ToDataDTO(this CommandDraftRecord record)
           => Mapper.Map<Core.Data.DTO.Commands.CommandDraftDataDTO>(record);

        public static Core.Data.DTO.Search.SectionDataDTO ToDataDTO(this SectionRecord record)
           => Mapper.Map<Core.Data.DTO.Search.SectionDataDTO>(record);

        public static Core.Data.DTO.DeclensionCorrectionDataDTO ToDataDTO(this Model.DeclensionCorrectionRecord record)
            => Mapper.Map<Core.Data.DTO.DeclensionCorrectionDataDTO>(record);

        /// <summary>
        /// This is the reverse direction, from DTO to record. The context is put into the mapping
        /// options' Items under the key "Context", so the configured mapping can read it while
        /// building the record. The mapping code must use exactly that key string.
        /// </summary>
        public static DocumentHistoryItemRecord FromDataDTO(this DocumentHistoryItemDataDTO dto, DemandsContext context)
            => Mapper.Map<DocumentHistoryItemRecord>(dto, o => o.Items["Context"] = context);

        public static PeriodicDocumentDataDTO ToDataDTO(this PeriodicDocumentRecord record)
            => Mapper.Map<PeriodicDocumentDataDTO>(record);
    }
}
