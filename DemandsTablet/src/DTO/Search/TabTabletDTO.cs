using System;

namespace Demands.Tablet.DTO.Search
{
    /// <summary>
    /// Описание вкладки
    /// </summary>
    public class TabTabletDTO : TabletDTO
    {
        /// <summary>
        /// Id вкладки
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Имя вкладки
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Кол-во элементов
        /// </summary>
        public int? Counter { get; set; }
    }
}
