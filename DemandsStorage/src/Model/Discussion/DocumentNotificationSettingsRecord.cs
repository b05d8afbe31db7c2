using System;
using Demands.Core.Model.DocumentTypes;

namespace Demands.Storage.Model.Discussion
{
    /// <summary>
    /// Per-employee choice of discussion notifications for one document.
    /// </summary>
    public class DocumentNotificationSettingsRecord : Record
    {
        public Guid DocumentId { get; set; }
        public DocumentRecord Document { get; set; }
        /// <summary>
        /// Вариант оповещения о новых сообщениях.
        /// Null - переключатель не выбран, используется системное значение
        /// </summary>
        public DiscussionNotificationBehavior? DiscussionNotificationBehavior { get; set; }
        /// <summary>
        /// Plain id with no navigation or foreign key set up in the mapping.
        /// </summary>
        public Guid EmployeeId { get; set; }
    }
}
