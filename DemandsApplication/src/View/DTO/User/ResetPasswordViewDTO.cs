/*
 * Input for completing a password reset: user id, reset token and new password.
 */
using System;

namespace Demands.Application.View.DTO.User
{
    public class ResetPasswordViewDTO : ViewDTO
    {
        public Guid UserId { get; set; }
        public string Token { get; set; }
        public string NewPassword { get; set; }
    }
}
