using System;

namespace Demands.Tablet.DTO.Document
{
    /// <summary>
    /// Вид документа
    /// </summary>
    public class DocumentTypeTabletDTO : TabletDTO
    {
        /// <summary>
        /// Id вида документута
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Наименование вида документа
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Описание вида документа
        /// </summary>
        public string Description { get; set; }
    }
}
