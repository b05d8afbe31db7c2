using System;

namespace Demands.Tablet.DTO.Search
{
    /// <summary>
    /// Параметры поиска документов
    /// </summary>
    public class DocumentSearchOptionsTabletDTO : TabletDTO
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public DocumentSearchOptionsTabletDTO()
        {
            // Default page size of 20; for example, Skip = 40 with the default Count asks for the
            // third page.
            Count = 20;
        }

        /// <summary>
        /// Id вкладки
        /// </summary>
        public Guid? TabId { get; set; }

        /// <summary>
        /// Сколько пропустить
        /// </summary>
        public int Skip { get; set; }

        /// <summary>
        /// Размер страницы
        /// </summary>
        public int Count { get; set; }
    }
}
