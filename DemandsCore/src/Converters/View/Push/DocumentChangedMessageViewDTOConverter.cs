/*
 * Maps a document-changed notification job to its push message DTO, in one direction only. On top
 * of the base mapping it adds the profile history item id and the document type id, and it builds
 * the link the message points to. The generic parameters let derived job and DTO types reuse the
 * same mapping.
 */
using Demands.Services.Jobs.Push;
using AutoMapper;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.DocumentLists;
using Demands.Core.Model.Documents;
using Demands.Services.Cryptography;
using Solo.Butler;
using Demands.Core.Converters;
using Demands.Core.Model.Discussion;
using Demands.Core.Model.Registries;
using Demands.Core.Model.Signatures;
using Demands.Application.View.DTO.Registries;
using System;
using Demands.Core.Converters.View;
using Demands.Application.View.DTO.Discussion;
using Demands.Application.View.DTO.Signatures;
using Demands.Application.View.DTO.Employees;
using Demands.Core.Model;
using Demands.Application.View.DTO.Push;

namespace Demands.Core.Converters.View.Push
{
    public class DocumentChangedMessageViewDTOConverter<TJob, TMessageViewDTO> : PushMessageViewDTOConverter<TJob, TMessageViewDTO>
        where TJob : DocumentChangedNotificationJob
        where TMessageViewDTO : DocumentChangedMessageViewDTO
    {
        protected override bool OnlyConvertToDTO
        {
            get { return true; }
        }

        protected override void ConfigureToDTO(IMappingExpression<TJob, TMessageViewDTO> config)
        {
            base.ConfigureToDTO(config);

            // ProfileHistoryItem is optional, so when it is missing the id maps to null instead of
            // failing.
            config.ForMember(x => x.ProfileHistoryItemId, e => e.MapFrom((m, _) => m.ProfileHistoryItem?.Id));

            config.ForMember(x => x.DocumentTypeId, e => e.MapFrom((m, _) => m.Document.Type.Id));
        }

        protected override string GetUrl(TJob job, TMessageViewDTO dto)
        {
            // Each id is formatted with "N", which gives 32 hex digits and no hyphens. A missing
            // history item puts the literal text "null" in its slot, so the format always gets
            // three arguments.
            return DemandsConfig.ProfileHistoryUrlFormat.FormatWith(job.ReceiverProfile.Id.ToString("N"), job.ProfileHistoryItem == null ? "null" : job.ProfileHistoryItem.Id.ToString("N"), job.Document.Id.ToString("N"));
        }
    }
}
