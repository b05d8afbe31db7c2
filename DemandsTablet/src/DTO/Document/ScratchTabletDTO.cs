using System;

namespace Demands.Tablet.DTO.Document
{
    /// <summary>
    /// Информация о резолюциях
    /// </summary>
    public class ScratchTabletDTO : TabletDTO
    {
        /// <summary>
        /// Id резолюции
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Связанное вложение
        /// </summary>
        public Guid? AttachmentId { get; set; }

        /// <summary>
        /// Кому направлена резолюция
        /// </summary>
        public ScratchTarget Target { get; set; }
    }
}
