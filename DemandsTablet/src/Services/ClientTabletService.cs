namespace Demands.Tablet.Services
{
    /// <summary>
    /// Базовый класс для сервиса
    /// </summary>
    public abstract class ClientTabletService
    {
        /// <summary>
        /// Контекст для работы сервиса
        /// </summary>
        protected DemandsClientTabletService Context { get; }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="context">Контекст для работы сервиса</param>
        protected ClientTabletService(DemandsClientTabletService context)
        {
            // All sub-services share the same context instance, so impersonation or a profile set
            // on it affects every service.
            Context = context;
        }
    }
}
