/*
 * A push message about one document: its id, type id, title and an optional profile history item
 * id.
 */
namespace Demands.Application.View.DTO.Push;

public class DocumentChangedMessageViewDTO : PushMessageViewDTO
{
	public Guid DocumentId { get; set; }

	public Guid DocumentTypeId { get; set; }

	public string DocumentTitle { get; set; }

	public Guid? ProfileHistoryItemId { get; set; }
}
