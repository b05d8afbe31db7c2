/*
 * Holds two strings, Token and RefreshToken.
 */
namespace Demands.Mobile.DTO.User
{
    public class AuthenticationResultMobileDTO : MobileDTO
    {
        public string Token { get; set; }

        public string RefreshToken { get; set; }
    }
}
