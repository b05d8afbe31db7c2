/*
 * Input for requesting a password reset; it carries only an email.
 */
namespace Demands.Application.View.DTO.User
{
    public class RequestPasswordResetViewDTO : ViewDTO
    {
        public string Email { get; set; }
    }
}
