using System;
using Demands.Core.Model;

namespace Demands.Storage.Model
{
    /// <summary>
    /// Тег документа
    /// </summary>
    public class TagRecord : Record
    {
        /// <summary>
        /// Значение тега
        /// </summary>
        public string Text { get; set; }
        /// <summary>
        /// ID держателя (поручения)
        /// </summary>
        public Guid? HolderId { get; set; }
        /// <summary>
        /// Тип держателя
        /// </summary>
        public HolderType HolderType { get; set; }
        /// <summary>
        /// Required link to the owning document; the document mapping makes DocumentId mandatory,
        /// so a tag cannot exist without a document.
        /// </summary>
        public DocumentRecord Document { get; set; }
        public Guid DocumentId { get; set; }
    }
}
