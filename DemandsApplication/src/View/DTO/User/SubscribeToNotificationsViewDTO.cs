/*
 * Carries one Token string used to subscribe to notifications.
 */
namespace Demands.Application.View.DTO.User;

public class SubscribeToNotificationsViewDTO : ViewDTO
{
	public string Token { get; set; }
}
