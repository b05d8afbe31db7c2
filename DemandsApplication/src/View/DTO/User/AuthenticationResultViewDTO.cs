/*
 * View form of Services.AuthenticationResult: the user id plus access, refresh and password-reset
 * tokens.
 */
using System;
using Demands.Core;

namespace Demands.Application.View.DTO.User
{
    public class AuthenticationResultViewDTO : ViewDTO
    {
        public Guid UserId { get; set; }
        public string Token { get; set; }
        public string RefreshToken { get; set; }
        public string PasswordResetToken { get; set; }
    }
}
