/*
 * A push message that adds only a creation time to the base fields.
 */
namespace Demands.Application.View.DTO.Push;

public class ExpiredDocumentsMessageViewDTO : PushMessageViewDTO
{
	public DateTime CreateTime { get; set; }
}
