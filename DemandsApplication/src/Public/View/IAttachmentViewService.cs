/*
 * Declares the web view contract for attachment files. Uploading a named stream returns an id.
 * Downloads return an AttachmentFile in one of three ways: by attachment id alone, inline within a
 * document with a requested extension, or as a diff between an original and a changed attachment
 * of one document.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Demands.Common;
using Demands.Core.Model.Extensions;
using Demands.Services;
using Demands.Services.Attachments;
using Demands.Services.Extensions;
using Demands.Services.Templates;
using Demands.Services.Exceptions;
using Demands.Core.Configurations;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Signatures;

namespace Demands.Application.Public.View;

public interface IAttachmentViewService
{
	Task<Guid> Upload(String fileName, Stream fileStream, CancellationToken ct);

	Task<AttachmentFile> Download(Guid attachmentId, CancellationToken ct);

	Task<AttachmentFile> DownloadInline(Guid documentId, Guid attachmentId, string extension, CancellationToken ct);

	Task<AttachmentFile> DownloadDiff(Guid documentId, Guid originalAttachmentId, Guid changedAttachmentId, CancellationToken ct = default);
}
