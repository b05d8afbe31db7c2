using System;
using System.Collections.Generic;

namespace Demands.Tablet.DTO.Document
{
    /// <summary>
    /// Описание вложения в документе
    /// </summary>
    public class AttachmentTabletDTO : TabletDTO
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public AttachmentTabletDTO()
        {
            // Starts as an empty list so a leaf attachment has no nested items rather than null;
            // the tree can nest to any depth.
            NestedAttachments = new List<AttachmentTabletDTO>();
        }

        /// <summary>
        /// Id вложения
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Наименование файла
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Размер файла вывожения документа
        /// </summary>
        public long FileSize { get; set; }

        /// <summary>
        /// Вложенный документы
        /// </summary>
        public IReadOnlyList<AttachmentTabletDTO> NestedAttachments { get; set; }
    }
}
