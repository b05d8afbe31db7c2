using System;

namespace Demands.Tablet.DTO
{
    /// <summary>
    /// Область расположения одного слота
    /// </summary>
    public class SignatureRegionTabletDTO
    {
        /// <summary>
        /// ID слота
        /// </summary>
        public Guid SlotId { get; set; }

        /// <summary>
        /// Номер страницы для файла pdf
        /// 0 - если область подписи задана только для одной страницы
        /// </summary>
        public int PageNumber { get; set; }

        /// <summary>
        /// Позиция по x слота
        /// </summary>
        public double X { get; set; }

        /// <summary>
        /// Позиция по y слота
        /// </summary>
        public double Y { get; set; }

        /// <summary>
        /// Ширина слота
        /// </summary>
        public double Width { get; set; }

        /// <summary>
        /// Высота слота
        /// </summary>
        public double Height { get; set; }

        /// <summary>
        /// Ширина страницы
        /// </summary>
        public double PageWidth { get; set; }

        /// <summary>
        /// Высота страницы
        /// </summary>
        public double PageHeight { get; set; }
    }
}
