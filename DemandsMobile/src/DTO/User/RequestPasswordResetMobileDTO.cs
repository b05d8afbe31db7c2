/*
 * Carries only an email string for a password-reset request.
 */
namespace Demands.Mobile.DTO.User
{
    public class RequestPasswordResetMobileDTO : MobileDTO
    {
        public string Email { get; set; }
    }
}
