using System;

namespace Demands.Tablet.DTO.Search
{
    /// <summary>
    /// Описание элемента списка документов
    /// </summary>
    public class DocumentListItemTabletDTO : TabletDTO
    {
        /// <summary>
        /// Id
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Тема документа
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Что рядом с образком: когда и кем отправленно, регистрационный номер и т.д.
        /// </summary>
        public string Subtitle { get; set; }

        /// <summary>
        /// Время создания
        /// </summary>
        public DateTime CreateTime { get; set; }

        /// <summary>
        /// Время публикации
        /// </summary>
        public DateTime? LastApprovementDeliveryTime { get; set; }

        /// <summary>
        /// Время согласования-подписания
        /// </summary>
        public DateTime? LastApprovementTime { get; set; }

        /// <summary>
        /// Позиция в списке
        /// </summary>
        public long SortOrder { get; set; }
    }
}
