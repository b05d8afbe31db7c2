using System;

namespace Demands.Tablet.DTO
{
    /// <summary>
    /// Описание параметров скачивания инфомарции о документе
    /// </summary>
    public class DownloadDocumentTabletDTO : TabletDTO
    {
        /// <summary>
        /// Id документа
        /// </summary>
        public Guid DocumentId { get; set; }
    }
}
