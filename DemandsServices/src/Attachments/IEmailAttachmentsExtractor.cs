/*
 * Contract for pulling the files attached to an email out of its raw stream.
 */
using Demands.Core.Model;
using System.IO;
using System.Threading;

namespace Demands.Services.Attachments;

public interface IEmailAttachmentsExtractor
{
    Task<List<AttachmentFile>> GetEmailAttachments(Stream stream, CancellationToken ct);
}
