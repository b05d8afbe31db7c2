namespace Demands.Tablet.Common
{
    /// <summary>
    /// Карта роутов в бутлере
    /// </summary>
    public class ButlerRoutes
    {
        /// <summary>
        /// Путь к хосту десктопных приложений
        /// </summary>
        public string Host { get; set; }

        /// <summary>
        /// Путь к публичному API
        /// </summary>
        public string Public { get; set; }

        /// <summary>
        /// Путь к мобильному API
        /// </summary>
        public string Mobile { get; set; }

        /// <summary>
        /// Путь к API для планшетов
        /// </summary>
        public string Tablet { get; set; }

        /// <summary>
        /// Путь к триггеру сбора данных
        /// </summary>
        public string Collector { get; set; }
    }
}
