/*
 * Holds a login string and a password string.
 */
using Demands.Mobile.DTO.User;

namespace Demands.Mobile.DTO.User
{
    public class UserLoginMobileDTO : MobileDTO
    {
        public string Login { get; set; }

        public string Password { get; set; }
    }
}
