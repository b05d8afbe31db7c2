/*
 * Maps discussion messages between records and DTOs, with the record holding the attachment list
 * as serialized text. Record to DTO deserializes AttachmentsJson into the Attachments list. DTO to
 * record serializes that list back and stores its size in AttachmentsCount. Both directions go
 * through the one injected serializer, so the stored format is whatever it writes. The reverse map
 * also skips the Document and Quote navigations, leaving whatever the tracked or newly created
 * record already holds.
 */
using System.Collections.Generic;
using Demands.Common;

namespace Demands.Core.Converters.Records;

internal class DiscussionMessageRecordConfiguration : AutomapperRecordConfiguration<Demands.Storage.Model.Discussion.DiscussionMessageRecord, Demands.Core.Data.DTO.Discussion.DiscussionMessageDataDTO>
{
    /// <summary>
    /// Shared by both attachment conversions; a round trip keeps attachments only if this
    /// serializer can read back what it writes.
    /// </summary>
    private readonly Demands.Common.IJsonSerializer _jsonSerializer;

    public DiscussionMessageRecordConfiguration(Demands.Common.IJsonSerializer jsonSerializer)
    {
        this._jsonSerializer = jsonSerializer;
    }

    protected override void ConfigureToDTO(AutoMapper.IMappingExpression<Demands.Storage.Model.Discussion.DiscussionMessageRecord, Demands.Core.Data.DTO.Discussion.DiscussionMessageDataDTO> config)
    {
        base.ConfigureToDTO(config);
        // Attachments is computed by GetAttachments rather than matched by member name, because
        // the record carries only the serialized text and not a list.
        config.ForMember<System.Collections.Generic.List<Demands.Core.Data.DTO.AttachmentDataDTO>>((System.Linq.Expressions.Expression<System.Func<Demands.Core.Data.DTO.Discussion.DiscussionMessageDataDTO, System.Collections.Generic.List<Demands.Core.Data.DTO.AttachmentDataDTO>>>) (x => x.Attachments), (System.Action<AutoMapper.IMemberConfigurationExpression<Demands.Storage.Model.Discussion.DiscussionMessageRecord, Demands.Core.Data.DTO.Discussion.DiscussionMessageDataDTO, System.Collections.Generic.List<Demands.Core.Data.DTO.AttachmentDataDTO>>>) (x => x.MapFrom<System.Collections.Generic.List<Demands.Core.Data.DTO.AttachmentDataDTO>>((System.Func<Demands.Storage.Model.Discussion.DiscussionMessageRecord, Demands.Core.Data.DTO.Discussion.DiscussionMessageDataDTO, List<Demands.Core.Data.DTO.AttachmentDataDTO>>) this.GetAttachments)));
    }

    protected override void ConfigureFromDTO(AutoMapper.IMappingExpression<Demands.Core.Data.DTO.Discussion.DiscussionMessageDataDTO, Demands.Storage.Model.Discussion.DiscussionMessageRecord> config)
    {
        base.ConfigureFromDTO(config);
        // AttachmentsJson and AttachmentsCount both come from the same DTO list, so three
        // attachments yield their serialized text plus a count of 3. Document and Quote are
        // ignored so mapping never replaces those navigations on the resolved record.
        config.ForMember<string>((System.Linq.Expressions.Expression<System.Func<Demands.Storage.Model.Discussion.DiscussionMessageRecord, string>>) (x => x.AttachmentsJson), (System.Action<AutoMapper.IMemberConfigurationExpression<Demands.Core.Data.DTO.Discussion.DiscussionMessageDataDTO, Demands.Storage.Model.Discussion.DiscussionMessageRecord, string>>) (x => x.MapFrom<string>((System.Func<Demands.Core.Data.DTO.Discussion.DiscussionMessageDataDTO, Demands.Storage.Model.Discussion.DiscussionMessageRecord, string>) this.GetAttachmentsJson))).ForMember<int>((System.Linq.Expressions.Expression<System.Func<Demands.Storage.Model.Discussion.DiscussionMessageRecord, int>>) (x => x.AttachmentsCount), (System.Action<AutoMapper.IMemberConfigurationExpression<Demands.Core.Data.DTO.Discussion.DiscussionMessageDataDTO, Demands.Storage.Model.Discussion.DiscussionMessageRecord, int>>) (x => x.MapFrom<int>((System.Func<Demands.Core.Data.DTO.Discussion.DiscussionMessageDataDTO, Demands.Storage.Model.Discussion.DiscussionMessageRecord, int>) ((m, _) => m.Attachments.Count)))).ForMember<Demands.Storage.Model.DocumentRecord>((System.Linq.Expressions.Expression<System.Func<Demands.Storage.Model.Discussion.DiscussionMessageRecord, Demands.Storage.Model.DocumentRecord>>) (x => x.Document), (System.Action<AutoMapper.IMemberConfigurationExpression<Demands.Core.Data.DTO.Discussion.DiscussionMessageDataDTO, Demands.Storage.Model.Discussion.DiscussionMessageRecord, Demands.Storage.Model.DocumentRecord>>) (x => x.Ignore())).ForMember<Demands.Storage.Model.Discussion.DiscussionMessageRecord>((System.Linq.Expressions.Expression<System.Func<Demands.Storage.Model.Discussion.DiscussionMessageRecord, Demands.Storage.Model.Discussion.DiscussionMessageRecord>>) (x => x.Quote), (System.Action<AutoMapper.IMemberConfigurationExpression<Demands.Core.Data.DTO.Discussion.DiscussionMessageDataDTO, Demands.Storage.Model.Discussion.DiscussionMessageRecord, Demands.Storage.Model.Discussion.DiscussionMessageRecord>>) (x => x.Ignore()));
    }

    private string GetAttachmentsJson(
        Demands.Core.Data.DTO.Discussion.DiscussionMessageDataDTO dataDto,
        Demands.Storage.Model.Discussion.DiscussionMessageRecord a)
    {
        // The destination record parameter is unused; the whole DTO list is serialized each time
        // the message is mapped.
        return this._jsonSerializer.Serialize((object) dataDto.Attachments);
    }

    private List<Demands.Core.Data.DTO.AttachmentDataDTO> GetAttachments(
        Demands.Storage.Model.Discussion.DiscussionMessageRecord record,
        Demands.Core.Data.DTO.Discussion.DiscussionMessageDataDTO a)
    {
        // When IsNullOrEmpty reports the text as null or empty, a new empty list is returned
        // instead of deserializing. A record with no stored attachments therefore maps to an empty
        // Attachments list rather than null.
        return !record.AttachmentsJson.IsNullOrEmpty() ? this._jsonSerializer.Deserialize<List<Demands.Core.Data.DTO.AttachmentDataDTO>>(record.AttachmentsJson) : new List<Demands.Core.Data.DTO.AttachmentDataDTO>();
    }
}
