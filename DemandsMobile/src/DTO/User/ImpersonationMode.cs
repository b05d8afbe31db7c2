namespace Demands.Mobile.DTO.User
{
    /// <summary>
    /// Null is the default value 0, so an unset mode means no rights to the profile.
    /// </summary>
    public enum ImpersonationMode
    {
        /// <summary>
        /// Режим не определен, не имеется прав на работу с профилем
        /// </summary>
        Null,
        /// <summary>
        /// Доступ на чтение сведений от имени профиля
        /// </summary>
        Readonly,
        /// <summary>
        /// Полный доступ от имени профиля
        /// </summary>
        Full,
        // Names the server's converter uses for the same three modes.
        None = Null,
        ReadOnlyImpersonator = Readonly,
        Impersonator = Full
    }
}
