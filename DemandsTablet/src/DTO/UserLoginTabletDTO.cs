namespace Demands.Tablet.DTO
{
    /// <summary>
    /// Dto для Win auth
    /// </summary>
    public class UserLoginTabletDTO
    {
        /// <summary>
        /// Логин
        /// </summary>
        public string Login { get; set; }

        /// <summary>
        /// Пароль
        /// </summary>
        public string Password { get; set; }
    }
}
