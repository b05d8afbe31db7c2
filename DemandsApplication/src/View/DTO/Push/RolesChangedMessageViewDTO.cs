/*
 * Push message with no payload beyond what its base type carries.
 */
namespace Demands.Application.View.DTO.Push;

public class RolesChangedMessageViewDTO : PushMessageViewDTO
{

}
