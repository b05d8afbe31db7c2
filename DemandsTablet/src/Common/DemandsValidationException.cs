using System;

namespace Demands.Tablet.Common
{
    /// <summary>
    /// Exception thrown when user's object is not valid
    /// </summary>
    public class DemandsValidationException : ApplicationException
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="message">Сообщение</param>
        public DemandsValidationException(string message) : base(message) { }
    }
}
