/*
 * Carries only an email string.
 */
namespace Demands.Mobile.DTO.User
{
    public class RegisterMobileDTO : MobileDTO
    {
        public string Email { get; set; }
    }
}
