namespace Demands.Tablet.DTO.Document
{
    /// <summary>
    /// Документ в контексте вкладки
    /// </summary>
    public class DocumentInTabTabletDTO : TabletDTO
    {
        /// <summary>
        /// Информация о документе
        /// </summary>
        public DocumentTabletDTO Document { get; set; }

        /// <summary>
        /// Конструктор
        /// </summary>
        public DocumentInTabTabletDTO()
        {
            
        }
        
        /// <summary>
        /// Позиция документа в рамках вкладки
        /// </summary>
        public long? SortOrder { get; set; }
    }
}
