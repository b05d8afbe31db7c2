/*
 * Login input that carries the login name and password as strings.
 */
namespace Demands.Application.View.DTO.User
{
    public class UserLoginViewDTO : ViewDTO
    {
        public string Login { get; set; }
        public string Password { get; set; }
    }
}
