using System;

namespace Demands.Tablet.Common
{
    /// <summary>
    /// Исключение, случающаяся, когда текущий пользователь неавторизован
    /// </summary>
    public class DemandsUnauthorizedException : ApplicationException
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="message">Сообщение</param>
        public DemandsUnauthorizedException(string message) : base(message) { }
    }
}
