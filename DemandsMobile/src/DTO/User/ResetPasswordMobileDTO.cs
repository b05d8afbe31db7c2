/*
 * Carries a user id, a token string and the new password.
 */
using System;

namespace Demands.Mobile.DTO.User
{
    public class ResetPasswordMobileDTO : MobileDTO
    {
        public Guid UserId { get; set; }

        public string Token { get; set; }

        public string NewPassword { get; set; }
    }
}
