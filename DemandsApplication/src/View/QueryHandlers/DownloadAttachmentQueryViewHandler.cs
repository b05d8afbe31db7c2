/*
 * Handles the web client's attachment download query. The same per-attachment drafts both list the
 * download modes a profile may use and validate a request before the download.
 * GetDraftByAttachment builds a draft for every attachment of the document, adds the verified mode
 * where allowed, and adds drafts for attachments found only in the diff snapshot. ExecuteAsync
 * finds the requested attachment's draft, checks the mode against it, and downloads through the
 * base class.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Common;
using Demands.Core.Configurations;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Application.View.DTO.Queries;
using Demands.Services;
using Demands.Services.Attachments;
using Demands.Services.Exceptions;
using System;
using Demands.Core.Model.Extensions;
using Demands.Services.Extensions;

namespace Demands.Application.View.QueryHandlers
{
    public class DownloadAttachmentQueryViewHandler : DownloadAttachmentQueryViewHandler<Document>
    {
        public DownloadAttachmentQueryViewHandler(IDocumentService documentService, IUserService userService,
            IFileConverter fileConverter, IAttachmentService attachmentService, WatermarkConfiguration config)
            : base(documentService, userService, fileConverter, attachmentService, config)
        {
        }
    }

    public abstract class DownloadAttachmentQueryViewHandler<TDocument> : DownloadAttachmentBaseQueryViewHandler<DownloadAttachmentQueryViewDTO, TDocument>
        where TDocument : Document
    {
        protected DownloadAttachmentQueryViewHandler(IDocumentService documentService, IUserService userService,
            IFileConverter fileConverter, IAttachmentService attachmentService, WatermarkConfiguration config)
            : base(documentService, userService, fileConverter, attachmentService, config)
        {
        }

        protected override async Task<object> ExecuteAsync(DownloadAttachmentQueryViewDTO query, TDocument document, CancellationToken ct)
        {
            var profile = document.GetProfileAndEnsureAccess(User);
            // When no attachment matches, SingleOrDefault yields a default pair, so both values
            // are null and Validate rejects the query; more than one match would throw.
            var (attachment, draft) = GetDraftByAttachment(document, profile)
                .SingleOrDefault(x => x.Key.Id == query.AttachmentId);

            Validate(query, draft);

            var file = await Download(attachment, query.DownloadMode, document, ct);

            // A null file from the download ends as not found rather than as an empty result.
            if (file == null)
                throw new EntityNotFoundException();

            return file;
        }

        public sealed override IReadOnlyCollection<DownloadAttachmentQueryViewDTO> GetDrafts(TDocument document)
        {
            var profile = document.GetProfileAndEnsureAccess(User);
            return GetDraftByAttachment(document, profile).Values;
        }

        protected virtual Dictionary<Attachment, DownloadAttachmentQueryViewDTO> GetDraftByAttachment(TDocument document, Profile profile)
        {
            var allAttachments = document.GetAllAttachments(true);

            var draftByAttachment = allAttachments
                .ToDictionary(x => x, x =>
                {
                    var draft = CreateDraft(x, document, profile);

                    // Verified is added here rather than in CreateDraft, so attachments found only
                    // in the snapshot never get it.
                    if (CanDownloadVerified(x, document, profile))
                        draft.AvailableDownloadModes.Add("verified");

                    return draft;
                });

            var snapshot = document.GetDiffSnapshot(UserService.GetHolders());
            if (snapshot != null)
            {
                // Snapshot attachments whose ids are not among the current ones get drafts too.
                // TryAdd keeps an existing entry instead of throwing on a duplicate key.
                snapshot.Attachments.ExceptBy(allAttachments, x => x.Id).ForEach(x =>
                {
                    draftByAttachment.TryAdd(x, CreateDraft(x, document, profile));
                });
            }

            return draftByAttachment;
        }
    }
}
