using System;

namespace Demands.Services
{
    /// <summary>
    /// Результат попытки аутентификации.
    /// </summary>
    public class AuthenticationResult
    {
        /// <summary>
        /// ID пользователя.
        /// </summary>
        public Guid UserId { get; set; }

        /// <summary>
        /// Токен access.
        /// </summary>
        public string Token { get; set; }

        /// <summary>
        /// Токен refresh.
        /// </summary>
        public string RefreshToken { get; set; }

        /// <summary>
        /// Токен сброса пароля.
        /// </summary>
        public string PasswordResetToken { get; set; }
    }
}
