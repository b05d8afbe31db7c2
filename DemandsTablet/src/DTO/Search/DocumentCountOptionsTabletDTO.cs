using System;

namespace Demands.Tablet.DTO.Search
{
    /// <summary>
    /// Параметры поиска документов
    /// </summary>
    public class DocumentCountOptionsTabletDTO : TabletDTO
    {
        /// <summary>
        /// Id вкладки
        /// </summary>
        public Guid? TabId { get; set; }
    }
}
