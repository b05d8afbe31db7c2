using System;
using Demands.Core.Model.Profiles;

namespace Demands.Storage.Model.Discussion
{
    /// <summary>
    /// Отметка о прочтении сообщения пользователем.
    /// </summary>
    public class DiscussionMessageReadoutRecord : Record
    {
        /// <summary>
        /// Не совпадает с Id сущности
        /// </summary>
        public Guid ReaderProfileRealEmployeeId { get; set; }
        /// <summary>
        /// Together with the employee and appointment ids, this identifies the reader profile that
        /// read the message.
        /// </summary>
        public ProfileType ReaderProfileType { get; set; }
        public Guid ReaderProfileAppointmentId { get; set; }
        /// <summary>
        /// Время прочтения сообщений
        /// </summary>
        public DateTime ReadDate { get; set; }

        /// <summary>
        /// Required parent message, linked through MessageId in the message mapping.
        /// </summary>
        public DiscussionMessageRecord Message { get; set; }
        public Guid MessageId { get; set; }
    }
}
