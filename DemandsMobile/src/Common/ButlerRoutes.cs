namespace Demands.Mobile.Common
{
    /// <summary> Список путей к проектам на сервере Butler'а </summary>
    public class ButlerRoutes
    {
        /// <summary> Хост </summary>
        public string Host { get; set; }

        /// <summary> Кэширующий проект (http://host/public/) </summary>
        public string Public { get; set; }

        /// <summary> Проект для мобильного клиента (http://host/mobile/) </summary>
        public string Mobile { get; set; }

        /// <summary> Проект для планшетного клиента </summary>
        public string Tablet { get; set; }

        /// <summary> Проект для Collector's </summary>
        public string Collector { get; set; }
    }
}
