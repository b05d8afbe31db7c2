/*
 * Contract for changing an attachment in place before it is stored.
 */
using Demands.Core.Model;

namespace Demands.Services.Attachments;

public interface IFileSanitizer
{
    void Sanitize(AttachmentFile file);
}
