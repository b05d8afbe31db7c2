using System;

namespace Demands.Printing
{
    /// <summary>
    /// Raised when a file conversion fails or exceeds its time limit; carries the limit in
    /// milliseconds.
    /// </summary>
    public class FileConversionException : ApplicationException
    {
        /// <summary>Таймаут конвертера</summary>
        public int Timeout { get; }

        /// <summary>
        /// Конструктор исключения
        /// </summary>
        public FileConversionException(int timeout)
            : this($"File conversion timeout exceeds ({timeout} ms)", timeout)
        {
        }

        /// <summary>
        /// Конструктор исключения
        /// </summary>
        /// <param name="message">Сообщение об ошибке</param>
        /// <param name="timeout">Таймаут для конвертера</param>
        public FileConversionException(string message, int timeout)
            : base(message)
        {
            Timeout = timeout;
        }

        /// <summary>
        /// Конструктор исключения
        /// </summary>
        /// <param name="message">Сообщение об ошибке</param>
        /// <param name="timeout">Таймаут для конвертера</param>
        /// <param name="innerException">Внутреннее сообщение, которое привело к ошибке конвертации</param>
        public FileConversionException(string message, int timeout, Exception innerException)
            : base(message, innerException)
        {
            Timeout = timeout;
        }
    }
}
