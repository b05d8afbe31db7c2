using System;
using System.Collections.Generic;

namespace Demands.Tablet.DTO.Document
{
    /// <summary>
    /// Информация о рукописях
    /// </summary>
    public class ScratchListTabletDTO : TabletDTO
    {
        /// <summary>
        /// Id листа с рукописями
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Перечень черт
        /// </summary>
        public List<ScratchTabletDTO> Scratches { get; set; }

        /// <summary>
        /// Лист опубликован
        /// </summary>
        public bool IsPublished { get; set; }

        /// <summary>
        /// Дата создания
        /// </summary>
        public DateTime CreateTime { get; set; }

        /// <summary>
        /// Дата публикации
        /// </summary>
        public DateTime? PublishTime { get; set; }

        /// <summary>
        /// Конструктор
        /// </summary>
        public ScratchListTabletDTO( )
        {
            // Starts with an empty list so a sheet with no scratches still iterates safely;
            // PublishTime stays null until the sheet is published.
            Scratches = new List<ScratchTabletDTO>();
        }
    }
}
