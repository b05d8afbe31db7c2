/*
 * Document-changed push message that adds an importance flag and the document text.
 */
namespace Demands.Application.View.DTO.Push;

public class MulticastAnnouncementMessageViewDTO : DocumentChangedMessageViewDTO
{
    public bool IsImportant { get; set; }

    public string DocumentText { get; set; }
}
