/*
 * Input for registration; it carries only an email address.
 */
namespace Demands.Application.View.DTO.User
{
    public class RegisterViewDTO : ViewDTO
    {
        public string Email { get; set; }
    }
}
